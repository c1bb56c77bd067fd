/*
 * Sits between the battle flow and a Player model. It forwards player actions to that model, turns
 * cards, equipment and attribute rewards into payloads for the battle, and keeps the player UI in
 * step. Init must run first: it binds the Player, creates the PlayerShowUI component, and
 * registers the state-change, UI-update and life-change callbacks. Card use goes through
 * CheckIfCardCanUse, then UseCardForAttack or UseCardForDefence, then AfterCardUse. Round and
 * battle hooks reset the action points and the attack chain. Most state-changing calls end with
 * UpdateUI, which pushes the whole Player into PlayerShowUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Bound once in Init; every other method dereferences it, so none may be called before Init.
    /// </summary>
    private Player player;

    /// <summary>
    /// Created by Init as a component on this GameObject; UpdateUI relies on it being set.
    /// </summary>
    private PlayerShowUI playerShowUI;

    public void Init(Player player)
    {
        this.player = player;
        // The UI component is created and initialised before any callback is registered. UpdateUI,
        // which those callbacks reach, dereferences playerShowUI.
        playerShowUI = this.gameObject.AddComponent<PlayerShowUI>();
        playerShowUI.Init(player);
        this.player.SetOnPlayerStateChangeListener(HandlePlayerStateChange);
        this.player.SetUpdateUIAction(UpdateUI);
        // Subscribes to the global life-change event, so outside code can heal or hurt the player
        // without a reference to this controller.
        Singleton<QEventSingleton>.Instance.AddEvent(EventName.PlayerCurLifeChange, OnCurLifeChanged);
    }

    private void OnCurLifeChanged(int changedLife)
    {
        // Forces a UI refresh, unlike the default RecoveLife call, because the event comes from
        // outside the normal battle flow.
        RecoveLife(changedLife, true);
    }

    private void HandlePlayerStateChange(PlayerState oldState, PlayerState currentState)
    {
        // Rebroadcasts the change on the global event bus with both states, then refreshes the UI.
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.PlayerStateChange.ToString(), null, new PlayerStateChangeEventArgs(oldState, currentState));
        UpdateUI();
    }

    //检查玩家是否可以使用牌
    public bool CheckIfCardCanUse(PlayerCard playerCard)
    {
        // Only the three shortage results produce feedback. Any other non-OK result just returns
        // false with no notification.
        var result = player.CheckIfCardCanUse(playerCard);
        if (result == CardUseCheckResult.LackOfAction)
        {
            NotificationUtil.ShowNotification(NotifyType.LackOfAction);
            // Each shortage sends its own TipsChange index (2, 3 or 4) beside the notification.
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs(2));
        }
        else if (result == CardUseCheckResult.LackOfHidden)
        {
            NotificationUtil.ShowNotification(NotifyType.LackOfHidden);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs(3));
        }
        else if (result == CardUseCheckResult.LackOfAtrocity)
        {
            NotificationUtil.ShowNotification(NotifyType.LackOfAtrocity);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs(4));
        }

        return result == CardUseCheckResult.OK;
    }

    //此方法于战斗开始时使用
    public List<PlayerEffectUsePayload> UseEquipmentOnBattleStart()
    {
        // Builds one payload per equipped item in equipment order. A null payload is skipped
        // instead of added.
        var payloads = new List<PlayerEffectUsePayload>();
        foreach (Equipment equipment in player.State.equipments)
        {
            var payload = GeneratePlayerEffectUsePayload(equipment);
            if (payload != null)
            {
                payloads.Add(payload);
            }
        }
        return payloads;
    }

    /// <summary>
    /// Same pattern as the equipment pass, but over attribute rewards.
    /// </summary>
    public List<PlayerEffectUsePayload> UseAttributeOnBattleStart()
    {
        var payloads = new List<PlayerEffectUsePayload>();
        foreach (var attributeReward in player.State.attributeRewards)
        {
            var payload = GeneratePlayerEffectUsePayload(attributeReward);
            if (payload != null)
            {
                payloads.Add(payload);
            }
        }
        return payloads;
    }

    public PlayerCardUsePayload UseCardForAttack(PlayerCard playerCard)
    {
        // Order matters here. The pre-attack hook runs before the payload is built. The cost is
        // then consumed, and the post-use and post-attack hooks run last, so the payload is
        // created before the cost is paid.
        player.BeforeTakerAttack(playerCard.Properties.type);
        var payload = GenerateCardUsePaylaod(playerCard, false);
        player.ApplyConsume(playerCard);
        player.AfterPlayerUseCard(playerCard.Properties.type);
        player.AfterTakerAttack();
        UpdateUI();
        return payload;
    }

    /// <summary>
    /// Like UseCardForAttack but without the attacker hooks.
    /// </summary>
    public PlayerCardUsePayload UseCardForDefence(PlayerCard playerCard)
    {
        var payload = GenerateCardUsePaylaod(playerCard, false);
        player.ApplyConsume(playerCard);
        player.AfterPlayerUseCard(playerCard.Properties.type);
        UpdateUI();
        return payload;
    }

    public bool CheckIfActionSufficient(int actinoConsume)
    {
        // The check is inclusive: with 3 action and a consume of 3, it returns true.
        return player.State.action >= actinoConsume;
    }

    public void ApplyDrawCardConsume(int actionCosume)
    {
        // Uses the int overload of ApplyConsume, for the draw-card cost, as opposed to the card
        // overload.
        player.ApplyConsume(actionCosume);
    }

    public float TakeAttack(MonsterAttackPayload attackPayload, PlayerCardUsePayload defencePayload)
    {
        // The before- and after-attacked hooks run on both paths, dodged or hit.
        player.BeforeTakerBeAttacked();
        if (defencePayload != null && defencePayload.willDodgeAttack)
        {
            Debug.Log("怪物的攻击被闪避了");
            player.AfterTakerBeAttacked(null);
            // A dodge gives no delay. A card counts as a dodge when it is of the Dodge or
            // DamageTransfer type (see GenerateCardUsePaylaod).
            return 0f;
        }
        const float takeDamageTime = 0.1f;
        const float playEffectTime = 0.1f;
        // Writes the damage actually dealt back into the monster's payload, so the caller can read
        // it from there.
        int damageValue = player.TakeDamage(attackPayload, defencePayload);
        attackPayload.damageInflict = damageValue;
        player.AfterTakerBeAttacked(null);
        // The return value is a delay in seconds. A hit gives 0.1 + 0.1 = 0.2, and a dodge gives
        // 0.
        return takeDamageTime + playEffectTime;
    }

    public float TakeDamageDirectly(int damageValue)
    {
        player.ReduceLifeDirectly(damageValue);
        // Always returns zero delay. The float return matches TakeAttack.
        return 0f;
    }
    public void SetDamageEnhanceForAttack(int enhanceValue)
    {
        player.EnhanceAttackDamage(enhanceValue, false);
    }

    public void EnhanceAttackDamageOnTargetInDoubt(int enhanceValue)
    {
        player.EnhanceAttackDamageOnTargetInDoubt(enhanceValue, false);
    }

    public void AfterCardUse(PlayerCardUsePayload cardUsePayload)
    {
        // A card that breaks the chain ends it. Any other card starts or continues it.
        if (cardUsePayload.breakChain)
        {
            player.BreakAttackChain();
        }
        else
        {
            player.StartAttackChain();
        }
    }

    public void AddBuffs(List<Buff> buffs)
    {
        player.AddBuffs(buffs);
    }

    public void RecoveAction(int value)
    {
        player.RecoveAction(value);
    }

    public void RecoveHidden(int value)
    {
        player.RecoveHidden(value);
    }

    public void RecoveAtrocity(int value)
    {
        player.RecoveAtrocity(value);
    }

    public void RecoveLife(int value, bool updateUI = false)
    {
        // The UI refresh is optional here. Only the life-change event path and callers passing
        // true get one.
        player.RecoveLife(value);
        if (updateUI)
        {
            UpdateUI();
        }
    }

    public void TakeMonserThorns(int value)
    {
        Debug.Log("玩家收到怪物反伤 " + value);
        player.TakeMonserThorns(value);
        UpdateUI();
    }

    public void AfterPlayerAttackRoundEnd()
    {
        // The chain is broken at three points: end of the attack round, the draw button, and round
        // settlement.
        player.BreakAttackChain();
    }

    //玩家点击摸牌按钮后，攻击连段失效
    public void AfterPlayerClickDrawCardButton()
    {
        player.BreakAttackChain();
    }

    //摸了牌，处理特例卡牌行为
    public void OnDrawCards(PlayerCard playerCard)
    {
        // Only the buff manager reacts to a draw; the draw cost is handled separately by
        // ApplyDrawCardConsume.
        player.buffManager.OnPlayerDrawCard(playerCard.Properties.type);
    }

    //回合结算阶段导致的攻击连段失效
    public void AfterRoundSettle()
    {
        player.BreakAttackChain();
        // The chain is broken before the buffs settle for the round.
        player.buffManager.OnRoundSettling();
        UpdateUI();
    }

    public void AfterNewRoundStart()
    {
        // Restores action for the new round before the player's own new-round hook runs.
        player.RecoverAction();
        player.AfterNewRoundStart();
        UpdateUI();
    }

    public void BeforeNewBattleStart()
    {
        // Fills action completely, unlike the per-round RecoverAction.
        player.RecoverActionToFull();
        UpdateUI();
    }

    public void ClearDebuff()
    {
        player.buffManager.ClearDebuff();
        UpdateUI();
    }

    private void UpdateUI()
    {
        playerShowUI.UpdatePlayerUIMessage(player);
    }

    private PlayerCardUsePayload GenerateCardUsePaylaod(PlayerCard playerCard, bool isDefence)
    {
        PlayerCardUsePayload payload = new PlayerCardUsePayload();
        // Properties come from the player's modifier, so they include the player's current
        // changes, not the card's raw values. Attack cards take attack and crippling blows from
        // the modifier's getters; other cards copy them from these properties.
        PlayerCardProperties playerCardProperties = player.playerCardPropertiesModify.GetPlayerCardPropertiesToUse(playerCard);
        // isAttackCard needs both an Attack-type card and isDefence false. Both callers in this
        // class pass false.
        if (!isDefence && playerCardProperties.type == PlayerCardType.Attack)
        {
            payload.isAttackCard = true;
        }
        if (playerCardProperties.type == PlayerCardType.Attack)
        {
            //如果是攻击牌
            payload.attack = player.playerCardPropertiesModify.GetAttack(playerCard);
            payload.cripplingBlows = player.playerCardPropertiesModify.GetCripplingBlows(playerCard);
            // The player's bonus against doubting targets is carried only on attack-card payloads.
            payload.damageEnhanceOnTargetInDoubt = player.State.damageEnhanceOnTargetInDoubt;
            // This adds the player's doubt rounds to the doubt rounds of an attack card. The
            // resulting value then controls whether the doubting buff near the end of this method
            // is created and how long it lasts. For example, a card with 1 doubt round and a player
            // state of 2 doubt rounds gives a 3-round DoubtingBuff on the monster.
            playerCardProperties.doubtRounds += player.State.attackCardDoubtRounds;
        }
        else
        {
            payload.attack = playerCardProperties.attack;
            payload.cripplingBlows = playerCardProperties.cripplingBlows;
        }

        payload.defence = playerCardProperties.defence;

        payload.targetCount = playerCardProperties.targetCount;
        // DamageTransfer cards set both flags, so TakeAttack treats them as dodges too.
        payload.willDodgeAttack = playerCardProperties.type ==
                                  PlayerCardType.Dodge || playerCardProperties.type == PlayerCardType.DamageTransfer;

        payload.willTransferDamage =
            playerCardProperties.type == PlayerCardType.DamageTransfer;

        payload.hitRangeType = playerCardProperties.hitRangeType;

        payload.drawCards = playerCardProperties.drawCards;
        payload.distanceIncrease = playerCardProperties.distanceIncrease;
        // Only BreakChainType.Break sets breakChain; AfterCardUse starts the chain for every other
        // type.
        payload.breakChain = playerCardProperties.breakChainType == BreakChainType.Break;
        payload.actionRecover = playerCardProperties.actionRecover;
        payload.hiddenRecover = playerCardProperties.hiddenRecover;
        payload.atrocityRecover = playerCardProperties.atrocityRecover;
        payload.damageEnhanceOnTargetInWeakness = playerCardProperties.damageEnhanceOnWeakness;
        payload.damageEnhanceOnTargetWithouDefence = playerCardProperties.damageEnhanceOnOnDefence;
        payload.lifeRecoverByLethal = playerCardProperties.lifeRecoverByLethal;
        payload.drawCardsByLethal = playerCardProperties.drawCardsByLethal;
        payload.atrocityRecoverByLethal = playerCardProperties.atrocityRecoverByLethal;

        // This buff is created only when both value and count are positive. For example, a value
        // of 5 with a count of 0 gives no buff.
        if (playerCardProperties.damageEnhanceValue > 0 && playerCardProperties.damageEnhanceCount > 0)
        {
            var damageEnhanceAttackBuff
            = new DamageEnhanceAttackBuff(playerCardProperties.damageEnhanceCount, playerCardProperties.damageEnhanceValue);
            damageEnhanceAttackBuff.SetSource(BuffSourceType.PlayerCard, playerCard.InstanceId);
            payload.buffsToPlayer.Add(damageEnhanceAttackBuff);
        }

        if (playerCardProperties.attackBuffRounds > 0)
        {
            // The buff type comes from attackBuffDefine through BuffFactory; the rounds only
            // control whether it is created and how long it lasts.
            Buff attackBuff = BuffFactory.CreateByDefine(playerCardProperties.attackBuffDefine, playerCardProperties.attackBuffRounds);
            attackBuff.SetSource(BuffSourceType.PlayerCard, playerCard.InstanceId);
            payload.buffsToPlayer.Add(attackBuff);
        }

        // Buffs for the player and for the monster go to separate lists. Each one is tagged with
        // this card instance as its source.
        if (playerCardProperties.giddyRounds > 0)
        {
            var giddyBuff = new GiddyBuff(playerCardProperties.giddyRounds);
            giddyBuff.SetSource(BuffSourceType.PlayerCard, playerCard.InstanceId);
            payload.buffsToMonster.Add(giddyBuff);
        }
        if (playerCardProperties.doubtRounds > 0)
        {
            var doubtBuff = new DoubtingBuff(playerCardProperties.doubtRounds);
            doubtBuff.SetSource(BuffSourceType.PlayerCard, playerCard.InstanceId);
            payload.buffsToMonster.Add(doubtBuff);
        }
        if (playerCardProperties.slowRounds > 0)
        {
            var slowBuff = new SlowingBuff(playerCardProperties.slowRounds);
            slowBuff.SetSource(BuffSourceType.PlayerCard, playerCard.InstanceId);
            payload.buffsToMonster.Add(slowBuff);
        }
        return payload;
    }

    private PlayerEffectUsePayload GeneratePlayerEffectUsePayload(Equipment equipment)
    {
        PlayerEffectUsePayload payload = new PlayerEffectUsePayload();
        payload.equipmentId = equipment.Properties.id;
        if (equipment.Properties.doubtToAllChance > 0)
        {
            // Random.value lies in 0 to 1, inclusive at both ends. A chance of 0.25 applies the
            // one-round doubt to all monsters on about a quarter of battle starts, and a chance of
            // 1 applies it every time.
            float randomNum = UnityEngine.Random.value;
            if (randomNum <= equipment.Properties.doubtToAllChance)
            {
                var doubtingToAll = new DoubtingBuff(1);
                doubtingToAll.SetSource(BuffSourceType.Equipment, equipment.Properties.id);
                payload.buffsToAllMonsters.Add(doubtingToAll);
            }
        }
        if (equipment.Properties.actinoRecoverEnhanceValue > 0)
        {
            // The action-recover buff needs both a positive value and a positive round count.
            if (equipment.Properties.actinoRecoverEnhanceRound > 0)
            {
                var actionRecoverUpAll = new ActionRecoverUpBuff(equipment.Properties.actinoRecoverEnhanceRound, equipment.Properties.actinoRecoverEnhanceValue);
                actionRecoverUpAll.SetSource(BuffSourceType.Equipment, equipment.Properties.id);
                payload.buffsToPlayer.Add(actionRecoverUpAll);
            }
        }
        if (equipment.Properties.allAttackCardDamageEnhanceValue > 0)
        {
            payload.allAttackCardDamageEnhanceValue = equipment.Properties.allAttackCardDamageEnhanceValue;
        }
        // Only the chance is checked. The enhance value is passed through even if it is zero.
        if (equipment.Properties.attackCardDamageEnhanceChance > 0)
        {
            var probabilisticDamageEnhanceBuff
            = new ProbabilisticDamageEnchanceBuff(equipment.Properties.attackCardDamageEnhanceChance, equipment.Properties.attackCardDamageEnhanceValue);
            probabilisticDamageEnhanceBuff.SetSource(BuffSourceType.Equipment, equipment.Properties.id);
            payload.buffsToPlayer.Add(probabilisticDamageEnhanceBuff);
        }
        if (equipment.Properties.poisonImmune == true)
        {
            var immunePoisonBuff
            = new ImmunePoisonBuf();
            immunePoisonBuff.SetSource(BuffSourceType.Equipment, equipment.Properties.id);
            payload.buffsToPlayer.Add(immunePoisonBuff);
        }
        // Named special effects are applied last and receive the payload built so far. Their
        // returned payload replaces it.
        var playerEffect = PlayerEffectFactory.CreateByName(equipment.Properties.specialEffectDefine);
        if (playerEffect != null)
        {
            bool isNoUse = false;
            if (playerEffect.Type == PlayerEffectType.SourceOfCorrupt)
            {
                // A SourceOfCorrupt effect is skipped once the player's revive has been used. The
                // rest of this item's payload is still returned.
                if (player.State.reviveHasUsed)
                {
                    isNoUse = true;
                }
            }
            if (!isNoUse)
            {
                playerEffect.SetSource(BuffSourceType.Equipment, equipment.Properties.id);
                payload = playerEffect.Apply(payload);
            }
        }
        return payload;
    }

    private PlayerEffectUsePayload GeneratePlayerEffectUsePayload(AttributeRewardProperties attributeReward)
    {
        PlayerEffectUsePayload payload = new PlayerEffectUsePayload();
        if (attributeReward.damageEnhanceForDoubtTarget > 0)
        {
            // Only positive bonuses are added; zero or negative values leave the payload
            // unchanged.
            payload.damageEnhanceOnTargetInDoubt += attributeReward.damageEnhanceForDoubtTarget;
        }
        var playerEffect = PlayerEffectFactory.CreateByName(attributeReward.specialEffectDefine);
        if (playerEffect != null)
        {
            // The effect is tagged with the reward's id, under the AttributeReward source type.
            playerEffect.SetSource(BuffSourceType.AttributeReward, attributeReward.id);
            payload = playerEffect.Apply(payload);
        }
        return payload;
    }
}
