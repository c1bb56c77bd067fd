/*
 * Every intervalRounds rounds, starting with the first call, takes a random injured monster from
 * RandomGetHurtMonsterInBattleground. It restores lifeRecover life, adds enhanceValue to
 * enhanceAttribute and, when giddyRounds is positive, gives that monster a GiddyBuff sourced from
 * this one. The counter is primed to the interval in OnAttach and goes up by one each call. The
 * method always returns 0, so it never stops the monster's other features.
 */
using System.Collections.Generic;

public class MonsterFeatureHealing : MonsterFeature
{
	public readonly int intervalRounds;
	public readonly int lifeRecover;


	public readonly MonsterFeatureAttribute enhanceAttribute;
	public readonly int enhanceValue;
	public readonly int giddyRounds;

	public MonsterFeatureHealing(int intervalRounds, int lifeRecover, int enhanceValue, MonsterFeatureAttribute enhanceAttribute, int giddyRounds) : base(MonsterFeatureType.Healing, MonsterFeatureFireStage.Initiative)
	{
		this.intervalRounds = intervalRounds;
		this.lifeRecover = lifeRecover;
		this.enhanceAttribute = enhanceAttribute;
		this.enhanceValue = enhanceValue;
		this.giddyRounds = giddyRounds;
	}
	/// <summary>
	/// Array layout: interval, life recovered, enhance value, attribute as an int, giddy rounds;
	/// fewer than five elements throws.
	/// </summary>
	public MonsterFeatureHealing(int[] args) : this(args[0], args[1], args[2], (MonsterFeatureAttribute)args[3], args[4])
	{

	}
	private int roundsPassed;

	public override void OnAttach(MonsterFeatureTaker taker)
	{
		roundsPassed = intervalRounds;
	}
	public override float FeatureEffect(MonsterFeatureTaker taker)
	{
		FeatureHasEffectInThisRound = true;

		if (roundsPassed == intervalRounds)
		{
			roundsPassed = 0;
			var hurtMonster = taker.RandomGetHurtMonsterInBattleground();
			// With no injured monster the cycle still resets and counts this round, so the next
			// check comes a whole interval later.
			if (hurtMonster == null)
			{
				roundsPassed++;
				return 0;
			}
			hurtMonster.ApplyAttributeEnhance(MonsterFeatureAttribute.Life, lifeRecover);
			hurtMonster.ApplyAttributeEnhance(enhanceAttribute, enhanceValue);
			if (roundsPassed == 0)
			{
				FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
				Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);
			}
			if (giddyRounds > 0)
			{
				GiddyBuff giddyBuff = new GiddyBuff(giddyRounds);
				giddyBuff.SetSource(BuffSourceType.MonsterCard, taker.GetMonsterCardInstanceId());
				hurtMonster.AddBuffs(new List<Buff>() { giddyBuff });
			}
		}
		// Reached both after a heal (0 becomes 1) and on idle rounds, so with intervalRounds 2
		// heals come on calls 1, 3 and 5.
		roundsPassed++;
		return 0;
	}
}
