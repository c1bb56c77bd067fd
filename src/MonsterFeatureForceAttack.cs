/// <summary>
/// Fires every intervalRounds calls, starting with the first, and raises a MonsterSpecialAttack
/// that carries the fixed attack value with disablePlayerDefence and replaceMonsterAttack set. It
/// then returns -1, so the manager stops running this monster's other features that round. OnAttach
/// primes the counter to the interval so that the first call fires.
/// </summary>
public class MonsterFeatureForceAttack : MonsterFeature 
{
	public readonly int intervalRounds;
	public readonly int attack;
	private int roundsPassed;

	public MonsterFeatureForceAttack(int intervalRounds, int attack) : base(MonsterFeatureType.ForceAttack, MonsterFeatureFireStage.Initiative)
	{
		this.intervalRounds = intervalRounds;
		this.attack = attack;
	}

	public MonsterFeatureForceAttack(int[] args) : this(args[0], args[1])
	{

	}

	#region Options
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

			FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
			Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);

			MonsterSpecialAttackPayload payload = new MonsterSpecialAttackPayload
			{
				monsterCardInstanceId = taker.GetMonsterCardInstanceId(),
				disablePlayerDefence = true,
				attack = attack,
				replaceMonsterAttack = true
			};
			MonsterSpecialAttackArgs eventArgs = new MonsterSpecialAttackArgs(payload);
			Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterSpecialAttack.ToString(), null, eventArgs);

			// Counting the firing round as 1 makes intervalRounds 2 fire on calls 1, 3 and 5.
			roundsPassed++;
			return -1;
		}
		roundsPassed++;
		return 0;
	}
	#endregion
}
