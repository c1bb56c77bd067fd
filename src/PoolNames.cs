/// <summary>
/// Names the card object pools, which are also the card prefab names.
/// </summary>
public class PoolNames {
  public const string PlayerCard = "PlayerCard";
  public const string MonsterCard = "MonsterCard";
}
