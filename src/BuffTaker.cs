/*
 * Base for any unit that can carry buffs. It owns a BuffManager bound to itself and forwards each
 * battle hook to it unchanged. AddBuffs is the entry point: it filters out immune buff types,
 * hands the rest to the manager, then calls RefreshBuffs so subclasses can recompute their stats.
 * For monsters, each blocked buff also raises a MonsterFeatureInit event that names which limit
 * was ignored.
 */
using System.Collections.Generic;

public abstract class BuffTaker
{
    /// <summary>
    /// Created in the constructor with this object as its taker, so every buff hook receives this
    /// same instance.
    /// </summary>
    public readonly BuffManager buffManager;

    public BuffTaker()
    {
        buffManager = new BuffManager(this);
    }

    //更新Buff对单位属性的影响
    public abstract void RefreshBuffs();

    //无视防御降低生命值
    public abstract void ReduceLifeDirectly(int value);

    public abstract void RecoveLife(int value);

    /// <summary>
    /// Goes through GetAll, so calling it also prunes expired buffs from the manager. Several buffs
    /// of one type collapse into a single entry.
    /// </summary>
    public HashSet<BuffType> GetAllBuffTypes()
    {
        HashSet<BuffType> set = new HashSet<BuffType>();
        List<Buff> buffs = buffManager.GetAll();
        foreach (var e in buffs)
        {
            set.Add(e.Properties.type);
        }

        return set;
    }

    public void AddBuffs(List<Buff> buffs)
    {
        if (buffs == null) return;
        // Fetched once per call. The base version returns an empty list, so nothing is blocked
        // unless a subclass overrides it.
        List<BuffType> immuneBuffTypes = GetImmuneBuffTypes();
        List<Buff> newBuffs = new List<Buff>();
        foreach (var buff in buffs)
        {
            if (!immuneBuffTypes.Contains(buff.Properties.type))
            {
                newBuffs.Add(buff);
            }
            else
            {
                if (this is MonsterBuffTaker)
                {
                    var id = (this as MonsterBuffTaker).GetMonsterCardInstanceId();                   
                    // IgnoreLimit is the fallback, kept when both Giddying and Doubting are immune
                    // or when the blocked type is neither of them. For example, a blocked Giddying
                    // with Doubting not immune reports IgnoreLimitGiddy.
                    MonsterFeatureType feature = MonsterFeatureType.IgnoreLimit;
                   
                    if (immuneBuffTypes.Contains(BuffType.Giddying) && immuneBuffTypes.Contains(BuffType.Doubting))
                    {
                        feature = MonsterFeatureType.IgnoreLimit;
                    }
                    else if (buff.Properties.type == BuffType.Giddying)
                    {
                        feature = MonsterFeatureType.IgnoreLimitGiddy;
                    }
                    else if (buff.Properties.type == BuffType.Doubting)
                    {
                        feature = MonsterFeatureType.IgnoreLimitDoubting;
                    }
                    
                    FeatureEffectEvent featureEffectEvent=new FeatureEffectEvent(id,feature,1.2f);
                    Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit,null,featureEffectEvent);
                }
            }
        }

        // RefreshBuffs runs after the add even when every buff was filtered out.
        this.buffManager.AddBuffs(newBuffs);
        RefreshBuffs();
    }

    // 实体发动攻击前调用
    public void BeforeTakerAttack(PlayerCardType cardType = PlayerCardType.None)
    {
        buffManager.BeforeTakerAttack(cardType);
    }

    //实体发动攻击后调用
    public void AfterTakerAttack()
    {
        buffManager.AfterTakerAttack();
    }

    //实体受到攻击前调用
    public void BeforeTakerBeAttacked()
    {
        buffManager.BeforeTakerBeAttacked();
    }

    //实体受到攻击后调用
    public void AfterTakerBeAttacked(PlayerCardUsePayload playerAttackPayload)
    {
        buffManager.AfterTakerBeAttacked(playerAttackPayload);
    }

    //玩家抽取卡牌后调用
    public void OnPlayerDrawCard(PlayerCardType cardType)
    {
        buffManager.OnPlayerDrawCard(cardType);
    }

    //玩家使用卡牌后调用
    public void AfterPlayerUseCard(PlayerCardType cardType)
    {
        buffManager.AfterPlayerUseCard(cardType);
    }

    //一轮结算阶段调用
    public void OnRoundSettling()
    {
        buffManager.OnRoundSettling();
    }

    //新一轮开始时调用
    public void AfterNewRoundStart()
    {
        buffManager.AfterNewRoundStart();
    }

    //生命值为0时调用
    public void OnLifeBecomeZero()
    {
        buffManager.OnLifeBecomeZero();
    }

    public virtual List<BuffType> GetImmuneBuffTypes()
    {
        return new List<BuffType>();
    }
}
