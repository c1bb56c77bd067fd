/// <summary>
/// Whenever the monster damages the player, adds the same attack amount to its own Life attribute
/// and raises MonsterFeatureInit; it has no per-round effect.
/// </summary>
public class MonsterFeatureLifeSteal : MonsterFeature
{
	public MonsterFeatureLifeSteal() : base(MonsterFeatureType.LifeSteal, MonsterFeatureFireStage.Passive)
	{
	}
	public override void OnDamageToPlayer(MonsterFeatureTaker taker, int attack)
	{
		taker.ApplyAttributeEnhance(MonsterFeatureAttribute.Life, attack);
		FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
		Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);
	}
}
