/// <summary>
/// While the monster's distance is above 0, FeatureEffect sets it to 0, raises a
/// MonsterSpecialAttack carrying willDiscardHandCard and returns -1, so the manager stops the
/// monster's other features that round. At distance 0 or less it returns 0. It never sets
/// FeatureHasEffectInThisRound, so the manager runs it on every pass.
/// </summary>
public class MonsterFeatureRush : MonsterFeature
{

	public readonly bool willDiscardHandCard;

	public MonsterFeatureRush(bool willDiscardHandCard) : base(MonsterFeatureType.Rush, MonsterFeatureFireStage.Initiative)
	{
		this.willDiscardHandCard = willDiscardHandCard;
	}
	public override float FeatureEffect(MonsterFeatureTaker taker)
	{
		int distance = taker.GetMonsterDistance();
		if (distance > 0)
		{
			taker.SetDistance(0);

			MonsterSpecialAttackPayload payload = new MonsterSpecialAttackPayload { monsterCardInstanceId = taker.GetMonsterCardInstanceId(), willDiscardHandcard = this.willDiscardHandCard };
			MonsterSpecialAttackArgs eventArgs = new MonsterSpecialAttackArgs(payload);
			Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterSpecialAttack.ToString(), null, eventArgs);

			FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
			Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);

			return -1;
		}
		else
		{
			return 0;
		}
	}
}
