/*
 * Gives a one-time bonus when life drops below a threshold. After each life loss it reads the
 * current life. If that is below thresholdLife, it adds enhanceValue to enhanceAttribute, logs,
 * raises MonsterFeatureInit and removes itself from the taker, so it can fire only once.
 */
using UnityEngine;

public class MonsterFeatureRage : MonsterFeature
{
	public readonly int thresholdLife;
	public readonly MonsterFeatureAttribute enhanceAttribute;
	public readonly int enhanceValue;
	public MonsterFeatureRage(int thresholdLife, int enhanceValue, MonsterFeatureAttribute enhanceAttribute) : base(MonsterFeatureType.Rage, MonsterFeatureFireStage.Instant)
	{
		this.thresholdLife = thresholdLife;
		this.enhanceAttribute = enhanceAttribute;
		this.enhanceValue = enhanceValue;
	}

	public MonsterFeatureRage(int[] args) : this(args[0], args[1], (MonsterFeatureAttribute)args[2])
	{

	}

	public override void OnLifeReduce(MonsterFeatureTaker taker)
	{
		int currentLife = taker.GetCurrentLife();
		// The test is strict: with thresholdLife 10, life 10 does not trigger and life 9 does.
		if (currentLife < thresholdLife)
		{
			taker.ApplyAttributeEnhance(enhanceAttribute, enhanceValue);
			Debug.Log("触发愤怒特性，" + enhanceAttribute + " 增益了 " + enhanceValue);
			FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
			Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);

			taker.RemoveFeature(this);
		}
	}
}
