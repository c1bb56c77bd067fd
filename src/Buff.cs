/*
 * Abstract base of every buff. It holds the type and remaining rounds in a BuffProperties, the
 * effect and enhance kinds, the source and an instance id, and it offers hook methods that a taker
 * calls at moments in combat. Subclasses apply their effect in OnBuffAttached and undo it in
 * OnRemove. ConsumeSelf and RemoveSelf are the two paths that lead to OnRemove, and both depend on
 * lastRounds reaching zero. Each subclass supplies its own CloneSelf.
 */
using UnityEngine;

/// <summary>
/// <para>根据CDEvent.CDJson字符串反序列化得到的Buff</para>
/// <para>每个buff都包裹一层这个类。并且开发者可以从这个类里获得额外信息</para>
/// <para>这个类的成员只能被get。属性在实例化时的构造方法里设置如果buff的构造方法参数中属性不对，会报错</para>
/// <para>如何开发一个新的buff：</para>
/// <para>1、数据设计文件中添加buff的属性。一定要符合一定格式（参考CDEvent.CDJson）</para>
/// <para>2、声明新的BuffType</para>
/// <para>3、在BuffFactory.Create()中创建bugg</para>
/// </summary>
public abstract class Buff
{
    /// <summary>
    /// Only this class and its subclasses write to it; other code reads it through Properties.
    /// </summary>
    protected BuffProperties _properties;
    /// <summary>
    /// 决定这个buff是属性效果（改变玩家属性值）还是技能效果（修改玩家的某个卡相关行为）<para/>
    /// 一个玩家对象只能有一个属性改变方面的buff。短时间内如果玩家同时用了两个属性buff，只会应用后一个<para/>
    /// 如果玩家有属性buff，再获取一个属性buff，就会替代掉前面的<para/>
    /// 一个玩家可以有多个技巧buff<para/>
    /// 两个buff即便相同，也会分别执行（比如有两个伺机待发，那么就有两次）
    /// </summary>
    public readonly BuffEffectType effectType;
    // 强化buff还是弱化buff
    public readonly BuffEnhanceType enhanceType;
    public abstract Buff CloneSelf();
    public Buff(BuffType buffType, int lastRound, BuffEffectType effectType, BuffEnhanceType enhanceType)
    {
        this._properties = new BuffProperties() { type = buffType, lastRounds = lastRound };
        this.effectType = effectType;
        this.enhanceType = enhanceType;
        // ShowIcon starts as true. SourceType, SourceId and InstanceId keep their default values
        // until SetSource and SetInstanceId are called.
        this.ShowIcon = true;
    }

    public BuffSourceType SourceType { get; private set; }
    public int SourceId { get; private set; }

    /// <summary>
    /// 如果是真实战斗场景，外部想获取Buff的信息
    /// <para>比如获取buff持续时间，那么只能获取，而不能修改属性值</para>
    /// <para>修改属性值的操作应当在buff的相关方法中做。属性值的修改指的是修改buff信息，而不是改宿主的状态属性</para>
    /// </summary>
    public BuffProperties Properties { get { return _properties; } }

    /// <summary>
    /// 只有战斗时的buff才配置这个属性在UI上。
    /// 插件内部的buff设为true。插件外部的buff设为false
    /// </summary>
    public bool ShowIcon { get; protected set; }

    /// <summary>
    /// 每个buff在taker对象中独一无二。这是BuffMaster为buff创设的id
    /// </summary>
    public int InstanceId { get; private set; }


    public void SetSource(BuffSourceType sourceType, int sourceId)
    {
        this.SourceType = sourceType;
        this.SourceId = sourceId;
    }
    public void SetIsShowIcon(bool ShowIcon)
    {
        this.ShowIcon = ShowIcon;
    }
    public void SetInstanceId(int instanceId)
    {
        InstanceId = instanceId;
    }

    /// <summary> 消耗一回合，返回是否仍有剩余持续回合</summary>
    public virtual bool ConsumeSelf(BuffTaker taker)
    {
        // For example, lastRounds 2 becomes 1 and the method returns true. 1 becomes 0, OnRemove
        // runs and the method returns false. At 0 or below nothing changes and OnRemove is not run
        // again.
        if (Properties.lastRounds <= 0)
        { // buff已无任何生命力了，任何形式的耗损都不执行
            return false;
        }
        _properties.lastRounds -= 1;
        if (Properties.lastRounds == 0)
        { // buff在被消耗后，持续时间变为0，则移除buff，执行此buff移除时的逻辑
            OnRemove(taker);
        }
        return Properties.lastRounds > 0;
    }
    /// <summary>
    /// 移除这个buff。包括两部分：把持续时间设置为0；设置移除时的效果
    /// </summary>
    public void RemoveSelf(BuffTaker taker)
    {
        // Setting the count to zero first means any later ConsumeSelf call returns false early and
        // does not run OnRemove a second time.
        _properties.lastRounds = 0;
        OnRemove(taker);
        // The taker's RefreshBuffs is called only after the removal effect has already run.
        taker.RefreshBuffs();
    }
    public void IncreaseLastRound(int round)
    {
        // Adds round to the remaining count with no upper or lower limit.
        _properties.lastRounds += round;
    }

    public void SendEffectEvent(BuffTaker taker)
    {
    }

    #region 截获宿主时机
    /// <summary>
    /// 在宿主攻击之前截获
    /// </summary>
    public virtual void BeforeTakerAttack(BuffTaker taker, PlayerCardType cardType)
    {
    }

    /// <summary> 拿到攻击载荷之后才能判断伤害、暴击等，这时就能截获了</summary>
    public virtual void AfterTakerAttack(BuffTaker taker)
    {
    }

    /// <summary>
    /// 在宿主防御之前截获
    /// </summary>
    public virtual void BeforeTakerBeAttacked(BuffTaker taker)
    {
    }

    /// <summary> 拿到被攻击载荷之后才能判断伤害等，这时就能截获了</summary>
    public virtual void AfterTakerBeAttacked(BuffTaker taker, PlayerCardUsePayload playerAttackPayload)
    {
    }

    /// <summary> 当玩家抽到卡时 </summary>
    public virtual void OnPlayerDrawCard(BuffTaker taker, PlayerCardType cardType)
    {
    }

    /// <summary> 当玩家使用卡之后</summary>
    public virtual void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
    }

    #endregion

    /// <summary>
    /// 判断这个buff是否可交给taker</summary>
    public virtual bool OnBuffWillAdd(BuffTaker taker, Buff buff)
    {// 默认返回真，代表可以交给taker。如果有别的buff会覆盖这个buff等情况，对于这些情况会重载这个方法，返回false
        return true;
    }

    /// <summary> 在回合结算逻辑上（buff的消耗与移除逻辑上）之前，生效的buff行为</summary>
    public virtual void OnRoundSettling(BuffTaker taker)
    {
    }
    /// <summary> 在新的回合开始之后，已从回合结算状态变为PlayerActing状态之后，生效的buff行为</summary>
    public virtual void AfterNewRoundStart(BuffTaker taker)
    {

    }

    /// <summary> buff被附加到对象上时发挥的效果 </summary>
    public abstract void OnBuffAttached(BuffTaker taker);
    /// <summary> buff被移除时发生的效果 </summary>
    protected abstract void OnRemove(BuffTaker taker);
    /// <summary> 玩家生命值归为0时 </summary>
    public virtual void OnLifeBecomeZero(BuffTaker taker)
    {

    }
    public override string ToString()
    {
        // Gives text such as "Buff: Bleeding - 2 from ", followed by the source type, " - " and
        // the source id.
        return "Buff: " + Properties.type + " - " + Properties.lastRounds + " from " + SourceType + " - " + SourceId;
    }
}
