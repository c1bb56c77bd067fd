/*
 * Keeps the list of active buffs for one BuffTaker and forwards each game event to every buff in
 * it. AddBuff clones the incoming buff, stamps it with a source and a fresh instance id, then
 * either extends a matching buff already in the list or stores the clone and calls OnBuffAttached,
 * provided no present buff vetoes it through OnBuffWillAdd. The event methods loop over the list
 * in order, while OnRoundSettling settles buffs in a fixed order by type. Buffs whose lastRounds
 * has dropped to zero or below stay in the list until GetAll prunes them, which also happens
 * whenever a buff calls GetAllBuffTypes on its taker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Buff管理
public class BuffManager
{
    /// <summary>
    /// Reset, ClearDebuff and CleanBuffList replace this field rather than editing the list in
    /// place, so a foreach already running over the old list keeps going undisturbed.
    /// </summary>
    private List<Buff> buffs;
    private BuffTaker buffTaker;
    /// <summary>
    /// Next instance id to hand out. It starts at 1, rises by one for each AddBuff call that gets
    /// past the null check, and Reset does not set it back.
    /// </summary>
    private int InstanceIdStart = 1;

    public BuffManager(BuffTaker buffTaker)
    {
        buffs = new List<Buff>();
        this.buffTaker = buffTaker;
    }

    /// <summary>
    /// Drops every buff without calling RemoveSelf on any of them, so stat changes made in
    /// OnBuffAttached are not undone here.
    /// </summary>
    public void Reset()
    {
        buffs = new List<Buff>();
    }

    //添加一个新的Buff，注意名称相同而类型不同的会被区分为不同的Buff
    public void AddBuff(Buff buffSource)
    {
        if (buffSource == null) return;
        // Works on a clone so the caller's template buff is never stored. The source is copied
        // separately because the CloneSelf overrides pass only constructor arguments.
        Buff newBuff = buffSource.CloneSelf();
        newBuff.SetSource(buffSource.SourceType, buffSource.SourceId); 
        // The id is taken before the source check, so an add that throws still uses up a number.
        newBuff.SetInstanceId(InstanceIdStart);
        InstanceIdStart++;

        if (newBuff.SourceType == BuffSourceType.Unknown)
        {
            throw new Exception("未知的Buff来源");
        }

        //限定类的buff使用类型匹配
        if (newBuff.effectType == BuffEffectType.Limit)
        {
            // Limit buffs match on type alone, so a second GiddyBuff from any source extends the
            // first one instead of stacking.
            Buff buff = null;
            foreach (var eBuff in buffs)
            {
                if (eBuff.Properties.type == newBuff.Properties.type)
                {
                    buff = eBuff;
                    break;
                }
            }

            if (buff != null)
            {
                buff.IncreaseLastRound(newBuff.Properties.lastRounds); //更新buff持续时间
            }
            else
            {
                // The clone is stored only if no present buff refuses it; for example, an
                // ImmunePoisonBuf refuses a PoisonBuff.
                if (OnBuffWillAdd(newBuff))
                {
                    buffs.Add(newBuff); //新增buff
                    newBuff.OnBuffAttached(buffTaker);
                }
            }
        }
        else
        {
            // Other buffs match only when type, source type and source id all agree, so the same
            // poison from two different sources gives two separate entries.
            Buff buff = null;
            foreach (var eBuff in buffs)
            {
                if (eBuff.Properties.type == newBuff.Properties.type && eBuff.SourceType == newBuff.SourceType &&
                    eBuff.SourceId == newBuff.SourceId)
                {
                    buff = eBuff;
                    break;
                }
            }

            if (buff != null)
            {
                buff.IncreaseLastRound(newBuff.Properties.lastRounds); //更新buff持续时间
            }
            else
            {
                if (OnBuffWillAdd(newBuff))
                {
                    buffs.Add(newBuff); //新增buff
                    newBuff.OnBuffAttached(buffTaker);
                }
            }
        }
    }

    /// <summary>
    /// Each entry goes through AddBuff, so entries in the same list can merge with each other as
    /// well as with buffs already present.
    /// </summary>
    public void AddBuffs(List<Buff> buffs)
    {
        if (buffs == null || buffs.Count == 0) return;
        foreach (var buff in buffs)
        {
            AddBuff(buff);
        }
    }

    //实体发动攻击前调用
    public void BeforeTakerAttack(PlayerCardType cardType)
    {
        foreach (var buff in buffs)
        {
            buff.BeforeTakerAttack(buffTaker, cardType);
        }
    }

    //实体发动攻击后调用
    public void AfterTakerAttack()
    {
        foreach (var buff in buffs)
        {
            buff.AfterTakerAttack(buffTaker);
        }
    }

    //实体受到攻击前调用
    public void BeforeTakerBeAttacked()
    {
        foreach (var buff in buffs)
        {
            buff.BeforeTakerBeAttacked(buffTaker);
        }
    }

    //实体受到攻击后调用
    public void AfterTakerBeAttacked(PlayerCardUsePayload playerAttackPayload)
    {
        foreach (var buff in buffs)
        {
            buff.AfterTakerBeAttacked(buffTaker, playerAttackPayload);
        }
    }

    //玩家抽取卡牌后调用
    public void OnPlayerDrawCard(PlayerCardType cardType)
    {
        foreach (var buff in buffs)
        {
            buff.OnPlayerDrawCard(buffTaker, cardType);
        }
    }

    //玩家使用卡牌后调用
    public void AfterPlayerUseCard(PlayerCardType cardType)
    {
        foreach (var buff in buffs)
        {
            buff.AfterPlayerUseCard(buffTaker, cardType);
        }
    }

    //在添加新Buff之前调用
    public bool OnBuffWillAdd(Buff newBuff)
    {
        // Every buff is asked even after one refuses, so the side effects of each veto hook still
        // run, such as ImmunePoisonBuf's effect event. The add is refused if any one of them
        // returns false.
        bool result = true;
        foreach (var buff in buffs)
        {
            if (!buff.OnBuffWillAdd(buffTaker, newBuff))
            {
                result = false;
            }
        }

        return result;
    }

    //一轮结算阶段调用
    public void OnRoundSettling()
    {
        //排序，最后依次结算疑惑、眩晕和减速的Buff，保证正确的BUFF移除顺序
        List<Buff> slowingBuffs = new List<Buff>();
        List<Buff> giddyBuffs = new List<Buff>();
        List<Buff> doubtingBuffs = new List<Buff>();
        List<Buff> otherBuffs = new List<Buff>();
        // The buckets are separate lists, so buffs that prune the field or remove themselves
        // during settlement don't disturb these loops.
        foreach (var buff in buffs)
        {
            if (buff.Properties.type == BuffType.Slowing)
            {
                slowingBuffs.Add(buff);
            }
            else if (buff.Properties.type == BuffType.Giddying)
            {
                giddyBuffs.Add(buff);
            }
            else if (buff.Properties.type == BuffType.Doubting)
            {
                doubtingBuffs.Add(buff);
            }
            else
            {
                otherBuffs.Add(buff);
            }
        }

        foreach (var buff in otherBuffs)
        {
            buff.OnRoundSettling(buffTaker);
        }

        // Doubting settles before Giddying and Slowing so that, when its ConsumeSelf looks for
        // those types, a stun or slow that expires this round is still counted. Giddying settles
        // before Slowing for the same reason.
        foreach (var buff in doubtingBuffs)
        {
            buff.OnRoundSettling(buffTaker);
        }

        foreach (var buff in giddyBuffs)
        {
            buff.OnRoundSettling(buffTaker);
        }

        foreach (var buff in slowingBuffs)
        {
            buff.OnRoundSettling(buffTaker);
        }
    }

    //新一轮开始时调用
    public void AfterNewRoundStart()
    {
        foreach (var buff in buffs)
        {
            buff.AfterNewRoundStart(buffTaker);
        }
    }

    //当对象生命值变为0时调用
    public void OnLifeBecomeZero()
    {
        foreach (var buff in buffs)
        {
            buff.OnLifeBecomeZero(buffTaker);
        }
    }

    /// <summary>
    /// Prunes expired buffs first and returns a copy, so callers can iterate the result while buffs
    /// are added or removed.
    /// </summary>
    public List<Buff> GetAll()
    {
        CleanBuffList();
        return new List<Buff>(buffs);
    }

    /// <summary>
    /// Searches without pruning, so a buff already at zero lastRounds can still be found. It
    /// returns null when no id matches.
    /// </summary>
    public Buff GetByInstanceId(int instanceId)
    {
        foreach (var buff in buffs)
        {
            if (buff.InstanceId == instanceId)
            {
                return buff;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Also unpruned: an expired buff still counts here until GetAll runs, unlike in the taker's
    /// GetAllBuffTypes.
    /// </summary>
    public bool HasBuffType(BuffType buffType)
    {
        foreach (var buff in buffs)
        {
            if (buff.Properties.type == buffType)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Calls RemoveSelf on each debuff and keeps only the rest, building a new list instead of
    /// removing from the one being enumerated.
    /// </summary>
    public void ClearDebuff()
    {
        List<Buff> remainingBuffs = new List<Buff>();
        foreach (var buff in buffs)
        {
            if (buff.enhanceType==BuffEnhanceType.Debuff)
            {
                buff.RemoveSelf(buffTaker);
            }
            else
            {
                remainingBuffs.Add(buff);
            }
        }

        buffs = remainingBuffs;
    }

    /// <summary>
    /// Keeps only buffs with lastRounds above zero. A buff at 0 or below is dropped without any
    /// removal hook being called here.
    /// </summary>
    private void CleanBuffList()
    {
        List<Buff> newBuffs = new List<Buff>();
        foreach (var buff in buffs)
        {
            if (buff.Properties.lastRounds > 0)
            {
                newBuffs.Add(buff);
            }
        }

        buffs = newBuffs;
    }
}
