/// <summary>
/// Base for monster card traits: the manager calls OnAttach and OnRemove as a trait is added or
/// removed and forwards battle hooks to it. Default hooks do nothing, except that FeatureEffect
/// marks the round as used, OnDead runs OnRemove, and OnRoundSettling clears the mark.
/// </summary>
public abstract class MonsterFeature
{
	public readonly MonsterFeatureType type;
	public readonly MonsterFeatureFireStage fireStage;

	public MonsterFeature(MonsterFeatureType type, MonsterFeatureFireStage fireStage)
	{
		this.type = type;
		this.fireStage = fireStage;
	}
	/// <summary>
	/// Set by FeatureEffect and cleared by OnRoundSettling; the manager skips FeatureEffect while
	/// it is true.
	/// </summary>
	public bool FeatureHasEffectInThisRound { get; protected set; }

	public virtual void OnAttach(MonsterFeatureTaker taker)
	{

	}

	public virtual void OnRemove(MonsterFeatureTaker taker)
	{

	}

	public virtual float FeatureEffect(MonsterFeatureTaker taker)
	{
		FeatureHasEffectInThisRound = true;
		return 0;
	}

	public virtual void OnLifeReduce(MonsterFeatureTaker taker)
	{

	}

	public virtual void OnDistanceChange(MonsterFeatureTaker taker,int preDistance,int currentDisatnce)
	{

	}
	public virtual void OnDead(MonsterFeatureTaker taker)
	{
		OnRemove(taker);
	}
	public virtual void OnDamageToPlayer(MonsterFeatureTaker taker, int attack)
	{

	}
	public virtual void OnNewMonserEnterBattleground(MonsterFeatureTaker taker)
	{

	}

	public virtual void OnRoundSettling(BuffTaker taker)
	{
		FeatureHasEffectInThisRound = false;
	}

}
