/*
 * Summons copies of another monster card every intervalRounds rounds while the field has room.
 * OnAttach sets the counter to the interval, so the first FeatureEffect summons at once. Each
 * later call advances the counter. Reaching the interval resets it, requests up to monsterCount
 * cards through the MonsterBeCallUp event and returns their entry animation duration.
 */
using System;
using UnityEngine;

public class MonsterFeatureCallUp : MonsterFeature
{
	public readonly int intervalRounds;
	public readonly int monsterCount;
	public readonly int monsterCardIdToCallUp;
	private int roundsPassed;

	public MonsterFeatureCallUp(int intervalRounds, int monsterCount, int monsterCardIdToCallUp) : base(MonsterFeatureType.CallUp, MonsterFeatureFireStage.Initiative)
	{
		if (intervalRounds < 1)
		{
			throw new ArgumentOutOfRangeException("intervalRounds can't smaller than 1");
		}
		this.intervalRounds = intervalRounds;
		this.monsterCount = monsterCount;
		this.monsterCardIdToCallUp = monsterCardIdToCallUp;
	}
	public MonsterFeatureCallUp(int[] args) : this(args[0], args[1], args[2])
	{

	}
	public override void OnAttach(MonsterFeatureTaker taker)
	{
		// Starting at the interval makes the first call summon: with intervalRounds 2, summons
		// come on calls 1, 3 and 5.
		roundsPassed = intervalRounds;
	}

	public override float FeatureEffect(MonsterFeatureTaker taker)
	{
		FeatureHasEffectInThisRound = true;

		if (roundsPassed == intervalRounds)
		{
			roundsPassed = 0;

			var monsterList = taker.GetAllMonsters();
			// With a full field the cycle still resets and counts this round, so the next attempt
			// waits a whole interval.
			if (monsterList.Count == 6)
			{
				//  场上怪物已满， 不召唤。
				roundsPassed++;
				return 0;
			}
			// Caps the summon at the free slots out of six: with 4 monsters on the field and
			// monsterCount 3, min(2, 3) = 2 are summoned.
			int monsterToSummon = Mathf.Min(6 - monsterList.Count, monsterCount);
			var eventArgs = new MonsterCallUpEventArgs(monsterCardIdToCallUp, monsterToSummon, MonsterPosition.None);
			Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterBeCallUp.ToString(), null, eventArgs);

			if (roundsPassed == 0)
			{
				FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
				Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);
			}
			
			roundsPassed++;
			// Returning a duration rather than -1 lets the manager go on running this monster's
			// other features, keeping the longest duration.
			return AnimationUtil.GetMonsterCardEnterBattlegroudDuration(monsterToSummon);
		}
		else
		{
			roundsPassed++;
		}
		return 0;

	}

}
