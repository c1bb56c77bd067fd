/*
 * Counts rounds and detonates on the intervalRounds-th call to FeatureEffect. Every other monster
 * then recovers lifeRecover life, and a MonsterSpecialAttack event carries damageValue with
 * willMakeSelfDead set. Unlike the other interval features, the counter starts at 0 and is raised
 * before the check, so with intervalRounds 3 the blast comes on the third call, not the first.
 */
using System.Collections.Generic;

public class MonsterFeatureExplosive : MonsterFeature
{
	public readonly int intervalRounds;
	public readonly int damageValue;
	public readonly int lifeRecover;
	private int roundsPassed;
	public MonsterFeatureExplosive(int intervalRounds, int damageValue, int lifeRecover) : base(MonsterFeatureType.Explosive, MonsterFeatureFireStage.Initiative)
	{
		this.intervalRounds = intervalRounds;
		this.damageValue = damageValue;
		this.lifeRecover = lifeRecover;
	}

	public MonsterFeatureExplosive(int[] args) : this(args[0], args[1], args[2])
	{

	}
	public override void OnAttach(MonsterFeatureTaker taker)
	{
		roundsPassed = 0;
	}

	public override float FeatureEffect(MonsterFeatureTaker taker)
	{
		FeatureHasEffectInThisRound = true;

		roundsPassed++;
		if (roundsPassed == intervalRounds)
		{
			roundsPassed = 0;
			FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
			Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);

			List<MonsterFeatureTaker> monsters = taker.GetAllMonsters();
			foreach (var monster in monsters)
			{
				if (monster != taker)
				{
					monster.ApplyAttributeEnhance(MonsterFeatureAttribute.Life, lifeRecover);
				}
			}

			MonsterSpecialAttackPayload payload = new MonsterSpecialAttackPayload { monsterCardInstanceId = taker.GetMonsterCardInstanceId(), attack = damageValue, willMakeSelfDead = true };
			MonsterSpecialAttackArgs eventArgs = new MonsterSpecialAttackArgs(payload);
			Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterSpecialAttack.ToString(), null, eventArgs);

			// A negative result makes the manager stop running this monster's remaining features
			// for the round and return this value.
			return -1;
		}
		else
		{
			return 0;
		}

	}

}
