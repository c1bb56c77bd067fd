/// <summary>
/// Fires every intervalRounds calls, starting with the first. Each firing raises a
/// MonsterSpecialAttack carrying a buff built from attackBuff and sourced from this monster, and
/// returns -1; between firings it returns 0. OnAttach primes the counter to the interval so that
/// the first call fires.
/// </summary>
public class MonsterFeatureSpecialAttack : MonsterFeature
{
	public readonly int intervalRounds;

	public readonly BuffProperties attackBuff;
	int roundsPassed;
	public MonsterFeatureSpecialAttack(int intervalRounds, BuffProperties attackBuff) : base(MonsterFeatureType.SpecialAttack, MonsterFeatureFireStage.Initiative)
	{
		this.intervalRounds = intervalRounds;
		this.attackBuff = attackBuff;
	}

	/// <summary>
	/// Array layout: args[0] is the interval, args[2] the BuffType as an int, and args[1] the
	/// second BuffProperties argument, so the last two are passed in swapped order.
	/// </summary>
	public MonsterFeatureSpecialAttack(int[] args) : base(MonsterFeatureType.SpecialAttack, MonsterFeatureFireStage.Initiative)
	{
		this.intervalRounds = args[0];
		BuffProperties buffProperties = new BuffProperties((BuffType)args[2],args[1]);
		attackBuff = buffProperties;
	}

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
			MonsterSpecialAttackPayload payload = new MonsterSpecialAttackPayload();
			payload.monsterCardInstanceId = taker.GetMonsterCardInstanceId();
			Buff buff = BuffFactory.Create(attackBuff, null);
			// If BuffFactory returns null, the attack is still raised, only without a buff.
			if (buff != null)
			{
				buff.SetSource(BuffSourceType.MonsterCard, taker.GetMonsterCardInstanceId());
				payload.attackBuff = buff;
			}
			MonsterSpecialAttackArgs eventArgs = new MonsterSpecialAttackArgs(payload);
			Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.MonsterSpecialAttack.ToString(), null, eventArgs);

			if (roundsPassed == 0)
			{
				FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
				Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);
			}
			roundsPassed++;

			//  特殊攻击， 这个Buff不走正常流程，要到第二轮结算时才能生效, 所以要先返回一个<负值>，表示已经在本轮生效
			return -1;
		}
		else
		{
			roundsPassed++;
			return 0;
		}

	}

}
