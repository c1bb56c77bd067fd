/// <summary>
/// On death, runs OnRemove and then raises MonsterBeCallUp for one card of monsterCardIdToCallUp at
/// the dying monster's position; it has no per-round effect.
/// </summary>
public class MonsterFeatureDeathCallUp : MonsterFeature
{
	public readonly int monsterCardIdToCallUp;

	public MonsterFeatureDeathCallUp(int monsterCardIdToCallUp) : base(MonsterFeatureType.DeathCallUp, MonsterFeatureFireStage.Instant)
	{
		this.monsterCardIdToCallUp = monsterCardIdToCallUp;
	}

	public override void OnDead(MonsterFeatureTaker taker)
	{
		OnRemove(taker);
		var summonPosition = taker.GetMonsterPosition();
		var eventArgs = new MonsterCallUpEventArgs(monsterCardIdToCallUp, 1, summonPosition);
		Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterBeCallUp.ToString(), null, eventArgs);

	}
}
