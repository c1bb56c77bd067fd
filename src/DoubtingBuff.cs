/*
 * Limit debuff for monsters that sets the doubt state on attach and reverses it on removal,
 * raising a LimitEffectEnable event whenever its effect shows. A hit on the monster removes it
 * early, except while the monster also has Slowing or Giddying; in that case both ConsumeSelf and
 * AfterTakerBeAttacked skip their normal path. BuffManager settles it before Giddying and Slowing,
 * so those types are still present for this check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 疑惑状态，以受到攻击为移除条件
/// </summary>
public class DoubtingBuff : Buff
{
    public DoubtingBuff(int lastRound) : base(BuffType.Doubting, lastRound, BuffEffectType.Limit,
        BuffEnhanceType.Debuff)
    {
    }

    public override Buff CloneSelf()
    {
        return new DoubtingBuff(Properties.lastRounds);
    }

    /// <summary>
    /// While Slowing or Giddying is present, base ConsumeSelf is skipped and the result only
    /// reports whether rounds remain. For example, a doubt with 2 rounds under a stun stays at 2
    /// and returns true.
    /// </summary>
    public override bool ConsumeSelf(BuffTaker taker)
    {
        var set = taker.GetAllBuffTypes();
        //晕眩时、持续时间内不会消失，作为保底机制
        if (set.Contains(BuffType.Slowing) || set.Contains(BuffType.Giddying))
        {
            return Properties.lastRounds > 0;
        }

        return base.ConsumeSelf(taker);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        MonsterBuffTaker monsterBuffTaker = taker as MonsterBuffTaker;
        monsterBuffTaker.SetStateToDoubt(false);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        HashSet<BuffType> set = taker.GetAllBuffTypes();
        (taker as MonsterBuffTaker).SetStateToDoubt(true);
        var args = new LimitEffectEvent((taker as MonsterBuffTaker).GetMonsterCardInstanceId(), Properties.type);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null,
            args);
    }

    public override void AfterTakerBeAttacked(BuffTaker taker, PlayerCardUsePayload playerAttackPayload)
    {
        var set = taker.GetAllBuffTypes();
        //晕眩时、持续时间内不会消失，作为保底机制
        if (set.Contains(BuffType.Slowing) || set.Contains(BuffType.Giddying))
        {
            Debug.Log("眩晕状态被攻击保留疑惑");
            return;
        }

        RemoveSelf(taker);
    }

    public override void BeforeTakerAttack(BuffTaker taker, PlayerCardType cardType)
    {
        HashSet<BuffType> set = taker.GetAllBuffTypes();
        // Only a slowed monster skips the event here; a monster that is only stunned still raises
        // it.
        if (!set.Contains(BuffType.Slowing))
        {
            var args = new LimitEffectEvent((taker as MonsterBuffTaker).GetMonsterCardInstanceId(), Properties.type);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null,
                args);
        }
    }

    public override void OnRoundSettling(BuffTaker taker)
    {
        //疑惑状态结算时消耗自身
        if (ConsumeSelf(taker))
        {
            // Fires only when ConsumeSelf returns true.
            var args = new LimitEffectEvent((taker as MonsterBuffTaker).GetMonsterCardInstanceId(), Properties.type);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null,
                args);
        }
    }
}
