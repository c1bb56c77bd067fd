/*
 * Models one monster card in battle using three records: base properties from the asset data, a
 * working copy that damage, distance, buffs and features change, and a state record of skip flags
 * and consumption counters. Player card hits enter through ApplyPlayerAttackPaylod and
 * ApplyPlayerDefenceAttackPayload, which apply dodge, defence and crippling blows before reducing
 * life. The MonsterFeatureTaker overrides let the base class's feature and buff managers read and
 * change this card and reach other monsters through the SceneBattle accessor. After construction,
 * InitWithId, SetMonsterCardAccessor and SetUpdateUIAction need to run before most methods,
 * because several call the accessor or the UI action without a null check.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
public class NewMonsterCard : MonsterFeatureTaker
{
    #region instanceId和属性
    /// <summary>
    /// Set only by the constructor; InitGroup numbers cards consecutively from its indexStart.
    /// </summary>
    public readonly int InstanceId;
    //卡牌创建时的属性
    public MonsterCardProperties DefaultProperties
    {
        get
        {
            return _defaultProperties;
        }
        private set
        {
            _defaultProperties = value;
        }
    }
    //卡牌即时使用的属性
    public MonsterCardProperties Properties
    {
        get
        {
            return _properties;
        }
        private set
        {
            _properties = value;
        }
    }

    public MonsterCardState DefaultState
    {
        get
        {
            return _defaultState;
        }
        private set
        {
            _defaultState = value;
        }
    }
    public MonsterCardState State
    {
        get { return _state; }
        private set { _state = value; }
    }
    /// <summary>
    /// Set from the battle config in InitWithId; GetSurroundMonsterCards passes it to the accessor
    /// to find neighbours.
    /// </summary>
    public MonsterPosition position { get; private set; }
    private MonsterCardProperties _defaultProperties;
    private MonsterCardProperties _properties;
    private MonsterCardState _defaultState;
    private MonsterCardState _state;

    /// <summary>
    /// RecoveLife(), ApplyAttributeEnhance, SetDistance and MakeSelfDead invoke it without a null
    /// check, so SetUpdateUIAction has to run before them.
    /// </summary>
    private Action udpateUIAction;//怪物自身属性改变后调用的更新UI事件

    /// <summary>
    /// Gives access to the other monsters on the battleground. It is set by SetMonsterCardAccessor,
    /// which also subscribes to the accessor's new-monster notice.
    /// </summary>
    private SceneBattle.MonsterCardAccessor monsterCardAccessor;
    #endregion

    #region 初始化
    public NewMonsterCard(int instanceId)
    {
        InstanceId = instanceId;
    }
    /// <summary>
    /// Clears only the buff manager; properties and state are left as they are.
    /// </summary>
    public void Reset()
    {
       
        buffManager.Reset();
    }
    /// <summary>
    /// Looks up base properties by the config's card id, starts the working properties from them,
    /// takes the position, clears buffs and sets State back to DefaultState. A reused card
    /// therefore starts a battle without leftover buffs or skip flags.
    /// </summary>
    public void InitWithId(MonsterBattleProperties config, GameState.GameAssetsAccessor gameAssetsAccessor)
    {
        DefaultProperties = gameAssetsAccessor.Value.GetMonsterCardProperties(config.cardId);
        Properties = DefaultProperties;
        this.position = config.position;
        buffManager.Reset();
        State = DefaultState;
        
        
    }
    /// <summary>
    /// Configs with cardId 0 are skipped without using up an instance id, so ids stay consecutive.
    /// For example, indexStart 1 with card ids 5, 0, 7 gives two cards with instance ids 1 and 2.
    /// </summary>
    public static List<NewMonsterCard> InitGroup(List<MonsterBattleProperties> configs, GameState.GameAssetsAccessor gameAssetsAccessor,int indexStart = 1)
    {
        List<NewMonsterCard> monsterGroup = new List<NewMonsterCard>();
        int instanceIdIndex = indexStart;
        foreach (MonsterBattleProperties config in configs)
        {
            if (config.cardId == 0)
            {
                continue;
            }
            NewMonsterCard monsterCard = new NewMonsterCard(instanceIdIndex);
            monsterCard.InitWithId(config, gameAssetsAccessor);
            monsterGroup.Add(monsterCard);
            instanceIdIndex++;
        }

        return monsterGroup;
    }
    #endregion

    #region 受到的玩家卡伤害
    /// <summary>
    /// Returns true when the hit is dodged. A dodge happens only if the payload does not ignore
    /// dodge, doubt has not set the skip-dodge flag, and unspent dodge remains; it uses one dodge
    /// and leaves life and distance untouched. Otherwise life drops by CalcuateLifeLose, and a
    /// positive push from the payload increases distance.
    /// </summary>
    public bool ApplyPlayerAttackPaylod(PlayerCardUsePayload playerAttackPayload)
    {
        bool dodgeSuccess = false;
        if (!playerAttackPayload.ignoreDodge)
        {
            if (!State.skipDodgeJudge)
            {
                if (GetDodgeValue() > 0)
                {
                    dodgeSuccess = true;
                    ConsumeSelfDodge();
                }
            }
        }
        if (dodgeSuccess)
        {
            return true;
        }

        ReduceLifeDirectly(CalcuateLifeLose(playerAttackPayload));

        if (playerAttackPayload.distanceIncrease > 0)
        {
            IncreaseDistance(playerAttackPayload.distanceIncrease);
        }
        return false;
    }
    /// <summary>
    /// Applies the same damage and push as an attack but with no dodge check, and reports nothing
    /// back.
    /// </summary>
    public void ApplyPlayerDefenceAttackPayload(PlayerCardUsePayload playerDefencePayload)
    {
        ReduceLifeDirectly(CalcuateLifeLose(playerDefencePayload));

        if (playerDefencePayload.distanceIncrease > 0)
        {
            IncreaseDistance(playerDefencePayload.distanceIncrease);
        }

    }

    /// <summary>
    /// Reads Properties into a local, lowers life there and writes it back. Life is clamped at
    /// zero, so the reported damage is what was really removed: life 3 hit for 5 ends at 0 and
    /// raises PlayerDamageInflict with 3. The feature hook fires for any positive value, even when
    /// life was already 0.
    /// </summary>
    public override void ReduceLifeDirectly(int value)
    {
        MonsterCardProperties copy = Properties;
        copy.life -= value;
        if (copy.life < 0)
        {
            copy.life = 0;
        }
        int damage = Properties.life - copy.life;
        Properties = copy;
        if (value >0)
        {
            featureManager.OnLifeReduce();
        }
        if (damage > 0)
        {
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.PlayerDamageInflict.ToString(), damage);
        }
    }
    #endregion

    /// <summary>
    /// Cards at life 0 or below, and cards giddiness has flagged, skip the feature stage.
    /// </summary>
    public bool CanEffectFeature()
    {
        if (Properties.life <= 0)
        {
            return false;
        }
        return !State.skipFeatureEffectStage;
    }
    /// <summary>
    /// Checks run in order: skip flag, life, reach, then attack value. Short-range cards attack
    /// only at distance 0, and polearm cards only at distance 0 or 1; other hit ranges have no
    /// distance limit here. Weakness can lower attack to 0, which also blocks the attack.
    /// </summary>
    public bool CanAttack()
    {
        if (State.skipAttackStage)
        {
            UnityEngine.Debug.Log("跳过攻击阶段");
            return false;
        }
        if (Properties.life <= 0)
        {
            return false;
        }
        if (Properties.hitRange == MonsterCardHitRangeType.Short)
        {
            if (Properties.distance > 0)
            {
                return false;
            }
        }
        if (Properties.hitRange == MonsterCardHitRangeType.Polearms)
        {
            if(Properties.distance > 1)
            {
                return false;
            }
        }
        if (GetAttackValue() <= 0)
        {
            return false;
        }
       
        return true;
    }

    /// <summary>
    /// Heals up to the base life from DefaultProperties and never below 0, so life 4 of base 10
    /// healed by 8 gives 10. It writes the backing field directly and does not refresh the UI.
    /// </summary>
    public override void RecoveLife(int value)
    {
        UnityEngine.Debug.Log("怪物恢复生命 " + value);
        int healValue = Properties.life + value;
        healValue = Mathf.Min(DefaultProperties.life, healValue);
        healValue = Mathf.Max(0, healValue);
        _properties.life = healValue;
    }

    /// <summary>
    /// Extra hits remain while the property count exceeds the hits already used; ResetState sets
    /// the used count back to its default.
    /// </summary>
    public bool HasDoubleHitsLeft()
    {
        int doubleHitLeftTime = Properties.doubleHits - State.selfDoubleHitsConsume;
        return doubleHitLeftTime > 0;
    }
    /// <summary>
    /// Unlike CanAttack, this ignores the polearm range and the attack value, so only death, the
    /// skip flag and the short-range distance rule stop settlement.
    /// </summary>
    public bool CanSettleAttack()
    {
        if (Properties.life <= 0)
        {
            UnityEngine.Debug.Log("跳过攻击结算阶段");
            return false;
        }
        if (State.skipAttackStage)
        {
            UnityEngine.Debug.Log("跳过攻击结算阶段");
            return false;
        }
        if (Properties.hitRange == MonsterCardHitRangeType.Short)
        {
            if (Properties.distance > 0)
            {
                UnityEngine.Debug.Log("跳过攻击结算阶段");
                return false;
            }
        }
        return true;
    }
    #region 和属性相关
    /// <summary>
    /// A negative attack, which weakness can produce, reads as 0.
    /// </summary>
    public int GetAttackValue()
    {
        if (Properties.attack < 0)
            return 0;
        return Properties.attack;
    }
    public int GetCripplingBlowsValue()
    {
        if (Properties.cripplingBlows < 0)
            return 0;
        return Properties.cripplingBlows;
    }
   
    /// <summary>
    /// Property dodge minus dodges used since the last ResetState; the result is not clamped.
    /// </summary>
    public int GetDodgeValue()
    {
        return Properties.dodge - State.selfDodgeConsume;
    }
    /// <summary>
    /// Shows the icon whenever the card has any dodge at all, even if all of it is spent.
    /// </summary>
    public bool WillShowDodgeIcon()
    {
        if (Properties.dodge > 0)
        {
            return true;
        }
        if(GetDodgeValue() > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Moves the card one step closer unless giddiness set the skip flag, and distance 0 stays at
    /// 0. The UI is refreshed only when an action is set and the card is not marked dead.
    /// </summary>
    public void DecreaseDinstance()
    {
        if (State.skipDecreaseDinstance)
        {
            UnityEngine.Debug.Log("跳过较少距离回合");
            return;
        }
        if (Properties.distance > 0)
        {
            IncreaseDistance(-1);
        }
        
        if(udpateUIAction != null)
        {
            if (!State.dead)
            {
                udpateUIAction();
            }
        }
    }
    /// <summary>
    /// Heals by the card's lifeRecover value, then refreshes the UI without a null check.
    /// </summary>
    public void RecoveLife()
    {
        RecoveLife(Properties.lifeRecover);
        udpateUIAction();
    }

    /// <summary>
    /// Counts one extra hit as used; HasDoubleHitsLeft compares against this count.
    /// </summary>
    public void ConsumeSelfDoubleHits()
    {
        MonsterCardState copy = State;
        copy.selfDoubleHitsConsume++;
        State = copy;
    }
    #endregion


    #region 怪物死亡
    /// <summary>
    /// Passes the payload's attack value, not damageInflict, to the feature manager.
    /// </summary>
    public void OnDamageToPlayer(MonsterAttackPayload attackPayload) 
    {
        featureManager.OnDamageToPlayer(attackPayload.attack);
    }
    #endregion
    /// <summary>
    /// Clears buffs, lets features react to the death and stops listening for new monsters. It then
    /// marks State dead, which DecreaseDinstance checks before refreshing the UI. The accessor must
    /// already be set.
    /// </summary>
    public void OnMonsterDead()
    {
        buffManager.Reset();    
        featureManager.OnDead();

        monsterCardAccessor.ActionOnNewMonserInBattleground -= HandleNewMonserEnterBattleground;
        MonsterCardState copy = State;
        copy.dead = true;
        State = copy;
    }

    #region  private methods
    /// <summary>
    /// A relative move; negative values bring the card closer.
    /// </summary>
    private void IncreaseDistance(int value)
    {
        ChangeMonsterDistance(GetMonsterDistance() + value);
    }

    /// <summary>
    /// Sets distance absolutely, clamps it at 0 and tells the feature manager both the old and new
    /// values. A push of -3 from 1 arrives here as -2, is stored as 0, and is reported as 1 to 0.
    /// </summary>
    private void ChangeMonsterDistance(int value)
    {
        int oldDistance = GetMonsterDistance();
        _properties.distance = value;
        if(_properties.distance < 0)
        {
            _properties.distance = 0;
        }
        featureManager.OnDistanceChange(oldDistance, GetMonsterDistance());
    }

    /// <summary>
    /// 计算被玩家卡牌伤害掉的血量（防御之前的）
    /// </summary>
    /// <param name="attackPayload"></param>
    /// <returns></returns>
    private int CalcuateLifeLose(PlayerCardUsePayload attackPayload)
    {
        // Up to three bonuses add to the card's attack. One applies against zero defence, one
        // against giddy or doubting targets, and one more against doubting targets, so a doubting
        // target gets both of the last two.
        int damage = attackPayload.attack;
        if (attackPayload.damageEnhanceOnTargetWithouDefence > 0)
        {
            // Tests the card's own defence before crippling blows, so defence that crippling blows
            // cancel does not earn this bonus.
            if (Properties.defence == 0)
            {
                damage += attackPayload.damageEnhanceOnTargetWithouDefence;
            }
        }
        if (attackPayload.damageEnhanceOnTargetInWeakness > 0)
        {
            if (buffManager.HasBuffType(BuffType.Giddying) 
                || buffManager.HasBuffType(BuffType.Doubting))
            {
                damage += attackPayload.damageEnhanceOnTargetInWeakness;
            }
        }
        if (attackPayload.damageEnhanceOnTargetInDoubt > 0)
        {
            if (buffManager.HasBuffType(BuffType.Doubting))
            {
                damage += attackPayload.damageEnhanceOnTargetInDoubt;
            }
        }
        // Crippling blows strip defence first, floored at 0, and what remains is subtracted from
        // damage, also floored at 0. For example, damage 7 against defence 4 with crippling 1
        // leaves defence 3 and a loss of 4.
        int monsterRestDefence = Properties.defence - attackPayload.cripplingBlows;
        monsterRestDefence = Mathf.Max(0, monsterRestDefence);
        int lifeLose = damage - monsterRestDefence;
        lifeLose = Mathf.Max(0, lifeLose);
        return lifeLose;

    }

    /// <summary>
    /// Counts one dodge as used; GetDodgeValue subtracts this count.
    /// </summary>
    private void ConsumeSelfDodge()
    {
        MonsterCardState copy = State;
        copy.selfDodgeConsume++;
        State = copy;
    }

    #endregion
    #region monster eventHander
    /// <summary>
    /// Subscribed in SetMonsterCardAccessor and removed in OnMonsterDead.
    /// </summary>
    void HandleNewMonserEnterBattleground()
    {
        featureManager.OnNewMonserEnterBattleground();
    }
    #endregion

    #region MonsterFeatureTaker
    /// <summary>
    /// Restores only the two consumption counters to their defaults; skip flags set by giddiness or
    /// doubt stay in place.
    /// </summary>
    public void ResetState()
    {
        MonsterCardState copy = State;
        copy.selfDodgeConsume = DefaultState.selfDodgeConsume;
        copy.selfDoubleHitsConsume = DefaultState.selfDoubleHitsConsume;
        State = copy;
    }

    /// <summary>
    /// Builds the immune buff list from the immune type; any type not listed gives an empty list.
    /// </summary>
    public override List<BuffType> GetImmuneBuffTypes()
    {
        List<BuffType> immuneBuffTypes = new List<BuffType>();
        switch (Properties.immuneType)
        {
            case MonserImmuneType.Doubt:
                immuneBuffTypes.Add(BuffType.Doubting);
                break;
            case MonserImmuneType.Giddy:
                immuneBuffTypes.Add(BuffType.Giddying);
                break;
            case MonserImmuneType.GiddyAndDoubt:
                immuneBuffTypes.Add(BuffType.Doubting);
                immuneBuffTypes.Add(BuffType.Giddying);
                break;
        }
        return immuneBuffTypes;
    }
    public void SetUpdateUIAction(Action updateUIAction)
    {
        this.udpateUIAction = updateUIAction;
    }
    /// <summary>
    /// Each call adds one subscription, and OnMonsterDead removes one from the accessor held at
    /// that time.
    /// </summary>
    public void SetMonsterCardAccessor(SceneBattle.MonsterCardAccessor monsterCardAccessor)
    {
        this.monsterCardAccessor = monsterCardAccessor;
        this.monsterCardAccessor.ActionOnNewMonserInBattleground += HandleNewMonserEnterBattleground;
    }
   
    /// <summary>
    /// A buff change only triggers a UI refresh, guarded against a missing action.
    /// </summary>
    public override void RefreshBuffs()
    {
        if(udpateUIAction != null)
        {
            udpateUIAction();
        }
    }

    /// <summary>
    /// Giddiness sets the feature, attack and approach skip flags. Reverse sets all three to false
    /// whatever else set them, so ending giddiness also clears the attack skip that doubt sets.
    /// </summary>
    public override void SetStateToGiddy(bool reverse = false)
    {
        MonsterCardState copy = State;
        if(!reverse)
        {
            copy.skipFeatureEffectStage = true;
            copy.skipAttackStage = true;
            copy.skipDecreaseDinstance = true;
        }
        else
        {
            copy.skipFeatureEffectStage =false;
            copy.skipAttackStage =false ;
            copy.skipDecreaseDinstance = false;
        }
        State = copy;
    }

    /// <summary>
    /// Doubt blocks attacking and dodge judging; reverse sets both flags to false.
    /// </summary>
    public override void SetStateToDoubt(bool reverse = false)
    {
        MonsterCardState copy = State;
        if(!reverse)
        {
            copy.skipAttackStage = true;
            copy.skipDodgeJudge = true;
        }
        else
        {
            copy.skipAttackStage = false;
            copy.skipDodgeJudge = false;
        }
        State = copy;
    }

    /// <summary>
    /// Lowers attack by the amount, or adds it back on reverse, so both calls need the same amount
    /// for attack to return to its earlier value. Nothing is clamped here.
    /// </summary>
    public override void SetStateToWeakness(int attackDecreaseValue,bool reverse = false)
    {
        if (!reverse)
        {
            _properties.attack -= attackDecreaseValue;
        }
        else
        {
            _properties.attack += attackDecreaseValue;
        }

    }

    public override int GetMonsterCardInstanceId()
    {
        return InstanceId;
    }
    public override int GetMonsterDistance()
    {
        return Properties.distance;
    }
    public override MonsterPosition GetMonsterPosition()
    {
        return position;
    }

    public override int GetCurrentLife()
    {
        return Properties.life;
    }

    /// <summary>
    /// Copies the cards into a list of the base type, because a List of NewMonsterCard cannot be
    /// returned as a List of MonsterFeatureTaker.
    /// </summary>
    public override List<MonsterFeatureTaker> GetAllMonsters()
    {

        List<NewMonsterCard> allMonsterCards = monsterCardAccessor.GetAllMonserCardsInBattleground();
        List<MonsterFeatureTaker> monsterFeatureTakers = new List<MonsterFeatureTaker>();
        foreach (NewMonsterCard monsterCard in allMonsterCards)
        {
            monsterFeatureTakers.Add(monsterCard);
        }
        return monsterFeatureTakers;
        
    }

    /// <summary>
    /// Picks at random among cards whose life is below their base life, and returns null when none
    /// are hurt. The integer Range excludes its upper bound, so the index stays inside the list.
    /// </summary>
    public override MonsterFeatureTaker RandomGetHurtMonsterInBattleground()
    {
        List<NewMonsterCard> monsterCards= monsterCardAccessor.GetAllMonserCardsInBattleground();
        List<MonsterFeatureTaker> hurtMonsterCards = new List<MonsterFeatureTaker>();
        foreach(NewMonsterCard monsterCard in monsterCards)
        {
            if(monsterCard.Properties.life < monsterCard.DefaultProperties.life)
            {
                hurtMonsterCards.Add(monsterCard);
            }
        }
        if(hurtMonsterCards.Count == 0)
        {
            return null;
        }
        int randomedIndex = UnityEngine.Random.Range(0, hurtMonsterCards.Count);
        return hurtMonsterCards[randomedIndex];
    }

    public override List<MonsterFeatureTaker> GetSurroundMonsterCards()
    {
        List<NewMonsterCard> allMonsterCards = monsterCardAccessor.GetSurroundMonsterCards(this.position);
        List<MonsterFeatureTaker> monsterFeatureTakers = new List<MonsterFeatureTaker>();
        foreach (NewMonsterCard monsterCard in allMonsterCards)
        {
            monsterFeatureTakers.Add(monsterCard);
        }
        return monsterFeatureTakers;
    }

    /// <summary>
    /// Matches the card definition id in Properties, not InstanceId.
    /// </summary>
    public override bool HasMonsterInBattleground(int monsterCardId)
    {
        List<NewMonsterCard> allMonsterCards = monsterCardAccessor.GetAllMonserCardsInBattleground();
        foreach (NewMonsterCard monsterCard in allMonsterCards)
        {
            if(monsterCard.Properties.id == monsterCardId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds the value to the named attribute, or subtracts it on reverse, then refreshes the UI.
    /// Distance and life go through the clamped helpers, so a reverse may not undo exactly: a life
    /// enhance of 5 at full life heals nothing, yet its reverse removes 5 and raises the damage
    /// event.
    /// </summary>
    public override void ApplyAttributeEnhance(MonsterFeatureAttribute attribute, int enhanceValue,bool reverse =false)
    {
        switch (attribute)
        {
            case MonsterFeatureAttribute.Attack:
                if (!reverse)
                {
                    _properties.attack += enhanceValue;
                }
                else
                {
                    _properties.attack -= enhanceValue;
                }
                break;
            case MonsterFeatureAttribute.Dodge:
                if (!reverse)
                {
                    _properties.dodge += enhanceValue;
                }
                else
                {
                    _properties.dodge -= enhanceValue;
                }
                break;
            case MonsterFeatureAttribute.Defence:
                if (!reverse)
                {
                    _properties.defence += enhanceValue;
                }
                else
                {
                    _properties.defence -= enhanceValue;
                }
                break;
            case MonsterFeatureAttribute.Thorns:
                if (!reverse)
                {
                    _properties.thorns += enhanceValue;
                }
                else
                {
                    _properties.thorns -= enhanceValue;
                }
                break;
            case MonsterFeatureAttribute.Distance:
                if (!reverse)
                {
                    IncreaseDistance(enhanceValue);
                }
                else
                {
                    IncreaseDistance(-enhanceValue);
                }
                break;
            case MonsterFeatureAttribute.Life:
                if (!reverse)
                {
                    RecoveLife(enhanceValue);
                }
                else
                {
                    ReduceLifeDirectly(enhanceValue);
                }
                break;
            case MonsterFeatureAttribute.DoubleHits:
                if (!reverse)
                {
                    _properties.doubleHits += enhanceValue;
                }
                else
                {
                    _properties.doubleHits -= enhanceValue;
                }
                break;
            case MonsterFeatureAttribute.CripplingBlows:
                if (!reverse)
                {
                    _properties.cripplingBlows += enhanceValue;
                }
                else
                {
                    _properties.cripplingBlows -= enhanceValue;
                }
                break;
            case MonsterFeatureAttribute.LifeRecover:
                if (!reverse)
                {
                    _properties.lifeRecover += enhanceValue;
                }
                else
                {
                    _properties.lifeRecover -= enhanceValue;
                }
                break;
            default:
                UnityEngine.Debug.LogWarning("未处理的属性类型");
                    break;
        }
        udpateUIAction();
    }

    /// <summary>
    /// Sets distance absolutely through the clamped helper, which notifies features, then refreshes
    /// the UI.
    /// </summary>
    public override void SetDistance(int distance)
    {
        ChangeMonsterDistance(distance);
        udpateUIAction();
    }

    /// <summary>
    /// Zeroes life directly, so no damage event or feature hook fires; the dead flag and cleanup
    /// come only from OnMonsterDead.
    /// </summary>
    public override void MakeSelfDead()
    {
        _properties.life = 0;
        udpateUIAction();
    }

    #endregion
}
