/// <summary>
/// Ties the monster's defence bonus to its distance. Attaching adds the current distance as
/// defence, and each change adds the difference, so the bonus tracks the distance. Moving from 3 to
/// 1 adds -2, leaving a bonus of 1.
/// </summary>
public class MonsterFeatureDistanceDefence : MonsterFeature
{
	public MonsterFeatureDistanceDefence() : base(MonsterFeatureType.DistanceDefence, MonsterFeatureFireStage.Passive)
	{
	}

	public override void OnAttach(MonsterFeatureTaker taker)
	{
		taker.ApplyAttributeEnhance(MonsterFeatureAttribute.Defence, taker.GetMonsterDistance());

		FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
		Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);
	}
	public override void OnDistanceChange(MonsterFeatureTaker taker, int preDistance, int currentDisatnce)
	{
		taker.ApplyAttributeEnhance(MonsterFeatureAttribute.Defence, (currentDisatnce - preDistance));

		FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
		Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);
	}
}
