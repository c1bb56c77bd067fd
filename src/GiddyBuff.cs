/*
 * Limit debuff that stuns a monster: attaching calls SetStateToGiddy, and removal reverses it. A
 * LimitEffectEnable event fires before each monster attack, on removal, and on each settlement
 * where ConsumeSelf returns true. It does not run down while Slowing is present. Removing it sets
 * the doubt state again if a Doubting buff is still present.
 */
using System.Collections.Generic;

/// <summary>
/// 眩晕状态
/// </summary>
public class GiddyBuff : Buff
{
    public GiddyBuff(int lastRound) : base(BuffType.Giddying, lastRound, BuffEffectType.Limit, BuffEnhanceType.Debuff)
    {
    }

    public override Buff CloneSelf()
    {
        return new GiddyBuff(Properties.lastRounds);
    }

    /// <summary>
    /// With Slowing present, base ConsumeSelf is skipped, so a stun alongside a slow keeps its
    /// rounds. BuffManager settles Slowing after Giddying, so the slow is still counted here.
    /// </summary>
    public override bool ConsumeSelf(BuffTaker taker)
    {
        var set = taker.GetAllBuffTypes();
        //减速时、持续时间内不会消失，作为保底机制
        if (set.Contains(BuffType.Slowing))
        {
            return Properties.lastRounds > 0;
        }

        return base.ConsumeSelf(taker);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        MonsterBuffTaker monsterBuffTaker = taker as MonsterBuffTaker;
        monsterBuffTaker.SetStateToGiddy(false);
    }

    /// <summary>
    /// Unlike DoubtingBuff, this fires before every monster attack whether or not Slowing is
    /// present.
    /// </summary>
    public override void BeforeTakerAttack(BuffTaker taker, PlayerCardType cardType)
    {
        HashSet<BuffType> set = taker.GetAllBuffTypes();
        LimitEffectEvent args = new LimitEffectEvent((taker as MonsterBuffTaker).GetMonsterCardInstanceId(),Properties.type);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null,
           args);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as MonsterBuffTaker).SetStateToGiddy(true);
        HashSet<BuffType> set = taker.GetAllBuffTypes();
        // Checked after the giddy state is reversed, so setting the doubt state comes last.
        if (set.Contains(BuffType.Doubting))
        {
            (taker as MonsterBuffTaker).SetStateToDoubt(false);
        }
        LimitEffectEvent args = new LimitEffectEvent((taker as MonsterBuffTaker).GetMonsterCardInstanceId(),Properties.type);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null,
           args);
    }

    public override void OnRoundSettling(BuffTaker taker)
    {
        if (ConsumeSelf(taker))
        {
            LimitEffectEvent args = new LimitEffectEvent((taker as MonsterBuffTaker).GetMonsterCardInstanceId(),Properties.type);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null,
               args);
        }
    }
}
