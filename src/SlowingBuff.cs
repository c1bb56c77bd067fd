/*
 * Debuff on a monster lasting lastRound rounds. Attaching calls SetStateToGiddy(false). Removal
 * calls SetStateToGiddy(true) unless a Giddying buff is present, and SetStateToDoubt(false) when a
 * Doubting buff is present. Attack attempts, removal and a consuming round settle raise
 * LimitEffectEnable, and every hook casts the taker to MonsterBuffTaker.
 */
using System.Collections.Generic;

public class SlowingBuff : Buff
{
	public SlowingBuff(int lastRound)
		: base(BuffType.Slowing, lastRound, BuffEffectType.Limit, BuffEnhanceType.Debuff)
	{
	}

	public override Buff CloneSelf()
	{
		return new SlowingBuff(this.Properties.lastRounds);
	}

	public override void OnBuffAttached(BuffTaker taker)
	{
		MonsterBuffTaker monsterBuffTaker = (MonsterBuffTaker)taker;
		monsterBuffTaker.SetStateToGiddy(false);
	}

	public override void BeforeTakerAttack(BuffTaker taker, PlayerCardType cardType)
	{
		HashSet<BuffType> allBuffTypes = taker.GetAllBuffTypes();
		MonsterBuffTaker monsterBuffTaker = (MonsterBuffTaker)taker;
		LimitEffectEvent limitEffectEvent = new LimitEffectEvent(monsterBuffTaker.GetMonsterCardInstanceId(), this.Properties.type, 1f);
		Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null, limitEffectEvent);
	}

	protected override void OnRemove(BuffTaker taker)
	{
		HashSet<BuffType> allBuffTypes = taker.GetAllBuffTypes();
		MonsterBuffTaker monsterBuffTaker = (MonsterBuffTaker)taker;
		// With a Giddying buff still present, the giddy state is left as it is.
		if (!allBuffTypes.Contains(BuffType.Giddying))
		{
			monsterBuffTaker.SetStateToGiddy(true);
		}
		if (allBuffTypes.Contains(BuffType.Doubting))
		{
			monsterBuffTaker.SetStateToDoubt(false);
		}
		LimitEffectEvent limitEffectEvent = new LimitEffectEvent(monsterBuffTaker.GetMonsterCardInstanceId(), this.Properties.type, 1f);
		Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null, limitEffectEvent);
	}

	public override void OnRoundSettling(BuffTaker taker)
	{
		// The event is raised only on rounds where ConsumeSelf returns true.
		if (this.ConsumeSelf(taker))
		{
			LimitEffectEvent limitEffectEvent = new LimitEffectEvent((taker as MonsterBuffTaker).GetMonsterCardInstanceId(), this.Properties.type, 1f);
			Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null, limitEffectEvent);
		}
	}
}
