/*
 * Runs one card battle by reacting to stage changes reported by SceneBattle and to events arriving
 * on the QEventSingleton bus. Init builds the battle model and the animation helper, hooks the
 * stage and round listeners, registers the event handlers, then loads the battle and advances the
 * first stage. Most stage handlers start a coroutine that asks SceneBattleAction to animate, waits
 * the returned durations, and then calls ProceedNextStage to hand control back to SceneBattle.
 * Payloads from the player's attack or defence card, a pending monster special attack and a
 * deferred call-up are parked in fields between the coroutine that produces them and the settling
 * coroutine that consumes and clears them. OnExit has to run to remove the same handlers that
 * RegiestEvents added.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameState;

//监听并处理Battle流程的各个事件
public class SceneBattleController : MonoBehaviour
{
    /// <summary>
    /// Battle model created in Init. It holds stages, round flags, cards and monsters, and every
    /// coroutine here queries or advances it.
    /// </summary>
    SceneBattle sceneBattle;
    SceneBattleAction sceneBattleAction;
    /// <summary>
    /// Assigned by InitPlayer during LoadBattle, so it is null until Init has run.
    /// </summary>
    PlayerController playerController;

    /// <summary>
    /// Last round banner type requested. ShowRoundChangeImage compares against it, so a banner of
    /// the same type is never shown twice in a row.
    /// </summary>
    RoundType _roundType;
    /// <summary>
    /// Written by PlayerAttack and read by SettlePlayerAction, which resets it to null so each
    /// attack payload is settled once.
    /// </summary>
    PlayerCardUsePayload _playerAttackPayload;
    /// <summary>
    /// Written by PlayerDefence and consumed by SettleMonsterAttack. It stays null when the player
    /// skipped defence or had no usable card, and the settle code checks for that case.
    /// </summary>
    PlayerCardUsePayload _playerDefencePayload;
    /// <summary>
    /// Set by HandleMonsterSpecialAttack. MonsterSpecialAttack reads it to find the attacker, and
    /// SettleMonsterAttack passes it to MonsterCardAttackBack and clears it after a settled attack.
    /// </summary>
    MonsterSpecialAttackPayload _monsterSpecialAttackPayload;
    /// <summary>
    /// Call-up that arrived outside EnemyFeatureEffecting. It is replayed at the end of
    /// SettlePlayerAction, and only the latest one is kept because a second arrival overwrites the
    /// first.
    /// </summary>
    MonsterCallUpEventArgs _monsterCallUpArgsInOtherStage;

    /// <summary>
    /// The listeners and events are attached before LoadBattle because LoadBattle already calls
    /// ProceedNextStage, and the first stage work depends on HandleBattleStageChange being in
    /// place.
    /// </summary>
    public void Init(GameAssetsAccessor gameAssetsAccessor, GamePropertiesAccessor gamePropertiesAccessor)
    {
        sceneBattle = new SceneBattle(gameAssetsAccessor, gamePropertiesAccessor);
        sceneBattleAction = new SceneBattleAction();

        sceneBattle.SetStateChangeListener(HandleBattleStageChange);
        sceneBattle.SetBattleRoundChangeListener(HandleBattleRoundChange);

        RegiestEvents();
        //初始化时自动加载战斗
        LoadBattle();
    }

    /// <summary>
    /// Removes exactly the thirteen handlers RegiestEvents adds. Any handler added there must also
    /// be removed here, or it stays on the singleton bus after this controller exits.
    /// </summary>
    public void OnExit()
    {
        Debug.Log("清理事件");
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.CardBeDiscard.ToString(), HandleCardBeDiscardEvent);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.CardBeUsed.ToString(), HandleCardBeUsedEvent);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.PlayerDrawCard.ToString(), HandlePlayerDrawCardEvent);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.PlayerAttackMonster.ToString(), HandlePlayerAttackEvent);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.MonsterDead.ToString(), HandleMonsterDead);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.PlayerSkipAction.ToString(), HandlePlayerSkipAction);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.PlayerDefence.ToString(), HandlePlayerDefence);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.MonsterBeCallUp.ToString(), HandleMonsterCallUp);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.MonsterSpecialAttack.ToString(), HandleMonsterSpecialAttack);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.MonsterTransfer.ToString(), HandleMonsterTransfer);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.MonsterTransform.ToString(), HandleMonsterTransform);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.PlayerDamageInflict.ToString(), HandlePlayerDamageInflict);
        Singleton<QEventSingleton>.Instance.RemoveEvent(BattleEvent.PlayerDead.ToString(), HandlePlayerDead);

    }

    /// <summary>
    /// Events are keyed by the BattleEvent name string. Handlers take either an int, no argument,
    /// or a sender with EventArgs that they cast to the expected args type.
    /// </summary>
    private void RegiestEvents()
    {
        Debug.Log("注册事件");
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.CardBeDiscard.ToString(), HandleCardBeDiscardEvent);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.CardBeUsed.ToString(), HandleCardBeUsedEvent);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerDrawCard.ToString(), HandlePlayerDrawCardEvent);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerAttackMonster.ToString(), HandlePlayerAttackEvent);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.MonsterDead.ToString(), HandleMonsterDead);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerSkipAction.ToString(), HandlePlayerSkipAction);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerDefence.ToString(), HandlePlayerDefence);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.MonsterBeCallUp.ToString(), HandleMonsterCallUp);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.MonsterSpecialAttack.ToString(), HandleMonsterSpecialAttack);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.MonsterTransfer.ToString(), HandleMonsterTransfer);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.MonsterTransform.ToString(), HandleMonsterTransform);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerDamageInflict.ToString(), HandlePlayerDamageInflict);
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerDead.ToString(), HandlePlayerDead);
    }

    /// <summary>
    /// Dispatches each stage to its work. Several branches also check the previous stage:
    /// PlayerActionSettling is settled only when coming from PlayerInAction, EnemyAttackSettling
    /// only from PlayerDefencing or EnemySpecialAttacking, NewRoundIniting only from RoundSettling,
    /// and NextBattleIniting is ignored when coming from PlayerActionBlocking. Any other transition
    /// does nothing here.
    /// </summary>
    private void HandleBattleStageChange(SceneBattle.BattleStage preStage, SceneBattle.BattleStage currentStage)
    {
        Debug.Log($"{Time.realtimeSinceStartup}  HandleBattleStageChange {preStage} to {currentStage} in  round {sceneBattle.Round.round}");

        if (currentStage == SceneBattle.BattleStage.EnemyEntering)
        {
            StartCoroutine(ShowMonsterCards());
        }
        else if (currentStage == SceneBattle.BattleStage.EffectsFiring)
        {
            StartCoroutine(FireAttributeRewardAndEquipmentEffects());
        }
        else if (currentStage == SceneBattle.BattleStage.HandCardsDrawing)
        {
            // Five cards go into the hand model first, and ShowHandCards then animates whatever
            // the hand contains.
            sceneBattle.DrawCardsToHand(5);
            StartCoroutine(ShowHandCards());
        }
        else if (currentStage == SceneBattle.BattleStage.PlayerInAction)
        {
            StartCoroutine(HandlePlayerInAction(preStage));
        }
        else if (currentStage == SceneBattle.BattleStage.PlayerActionSettling && preStage == SceneBattle.BattleStage.PlayerInAction)
        {
            StartCoroutine(SettlePlayerAction());
        }
        else if (currentStage == SceneBattle.BattleStage.EnemyFeatureEffecting)
        {
            StartCoroutine(MonsterFeatureEffect());
        }
        // A second if-chain begins here. Each stage value still matches at most one branch across
        // both chains.
        if (currentStage == SceneBattle.BattleStage.EnemySpecialAttacking)
        {
            StartCoroutine(MonsterSpecialAttack());
        }
        else if (currentStage == SceneBattle.BattleStage.EnemyAttacking)
        {
            StartCoroutine(MonsterAttack());
        }
        else if (currentStage == SceneBattle.BattleStage.PlayerDefencing)
        {
            PlayerInDefence();
        }
        else if (currentStage == SceneBattle.BattleStage.EnemyAttackSettling &&
            (preStage == SceneBattle.BattleStage.PlayerDefencing || preStage == SceneBattle.BattleStage.EnemySpecialAttacking))
        {
            // Coming straight from a special attack means the player got no defence turn. The only
            // use of this flag is a short pause at the start of SettleMonsterAttack.
            bool disablePlayerDefence = preStage == SceneBattle.BattleStage.EnemySpecialAttacking;
            StartCoroutine(SettleMonsterAttack(disablePlayerDefence));
        }
        else if (currentStage == SceneBattle.BattleStage.RoundSettling)
        {
            RoundSettle();
        }
        else if (preStage == SceneBattle.BattleStage.RoundSettling && currentStage == SceneBattle.BattleStage.NewRoundIniting)
        {
            StartCoroutine(StartNewRound());
        }
        else if (currentStage == SceneBattle.BattleStage.NextBattleIniting && preStage != SceneBattle.BattleStage.PlayerActionBlocking)
        {
            // The banner and the next-battle setup run in parallel. The banner does not block
            // input, and InitNextBattle does not wait for it.
            StartCoroutine(ShowRoundChangeImage(RoundType.ReinforcementRound, false));
            StartCoroutine(InitNextBattle());
        }
        else if (currentStage == SceneBattle.BattleStage.BattleEndSettling)
        {
            StartCoroutine(SettleBattle());
        }
    }

    /// <summary>
    /// Republishes SceneBattle's round change on the event bus so listeners outside this controller
    /// can react to it.
    /// </summary>
    private void HandleBattleRoundChange(BattleRound preValue, BattleRound currentValue)
    {
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.BattleRoundChange.ToString(), null, new BattleRoundChangeEventArgs(preValue, currentValue));
    }

    /// <summary>
    /// 加载战斗
    /// </summary>
    private void LoadBattle()
    {
        //加载战斗资源
        sceneBattle.LoadBattle();

        // playerController must exist before the first stage runs, because the stage coroutines
        // use it without null checks.
        InitPlayer();
        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// Applies battle-start effects, attribute rewards first and then equipment, one payload at a
    /// time. Buffs and damage enhancements are applied first, then direct damage to the player and
    /// to all monsters, each followed by a wait for its animation, and finally a dead-monster
    /// check. With no payloads, it proceeds immediately.
    /// </summary>
    IEnumerator FireAttributeRewardAndEquipmentEffects()
    {
        List<PlayerEffectUsePayload> attributeRewardEffectPayloads = playerController.UseAttributeOnBattleStart();
        List<PlayerEffectUsePayload> equipmentEffectUsePayloads = playerController.UseEquipmentOnBattleStart();
        List<PlayerEffectUsePayload> effectPaylods = new List<PlayerEffectUsePayload>();
        effectPaylods.AddRange(attributeRewardEffectPayloads);
        effectPaylods.AddRange(equipmentEffectUsePayloads);

        foreach (PlayerEffectUsePayload payload in effectPaylods)
        {
            // The half-second pause is only for payloads whose equipment effect AnimationUtil says
            // is shown at the start.
            if (AnimationUtil.IsEquipmentShowEffectAnimationInStart(payload))
            {
                Debug.Log($"装备 {payload.equipmentId} 生效");
                yield return new WaitForSeconds(0.5f);
            }

            // The id list is rebuilt for every payload, so it reflects the battleground after the
            // previous payload's alive check.
            List<int> allMonsterCardIds = new List<int>();
            foreach (NewMonsterCard monsterCard in sceneBattle.MonsterCards.battleground)
            {
                allMonsterCardIds.Add(monsterCard.InstanceId);
            }

            if (payload.buffsToPlayer.Count > 0)
            {
                playerController.AddBuffs(payload.buffsToPlayer);
            }
            if (payload.buffsToAllMonsters.Count > 0)
            {
                sceneBattleAction.AddBuffsToMonster(payload.buffsToAllMonsters, allMonsterCardIds);
            }
            if (payload.allAttackCardDamageEnhanceValue > 0)
            {
                playerController.SetDamageEnhanceForAttack(payload.allAttackCardDamageEnhanceValue);
            }
            if (payload.damageEnhanceOnTargetInDoubt > 0)
            {
                playerController.EnhanceAttackDamageOnTargetInDoubt(payload.damageEnhanceOnTargetInDoubt);
            }
            if (payload.damageToPlayer > 0)
            {
                float animDuration = playerController.TakeDamageDirectly(payload.damageToPlayer);
                yield return new WaitForSeconds(animDuration);
            }
            if (payload.damageToAllMonsters > 0)
            {
                float animDuration = sceneBattleAction.MonsterTakeDamageDirectly(payload.damageToAllMonsters, allMonsterCardIds);
                yield return new WaitForSeconds(animDuration);
            }

            // Each payload ends with an alive check and waits its animation before the next
            // payload can hit the remaining monsters.
            float duration = sceneBattleAction.CheckMonsterAlive(sceneBattle.MonsterCards.battleground);
            yield return new WaitForSeconds(duration);
        }

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// 初始化战斗角色
    /// </summary>
    private void InitPlayer()
    {
        playerController = sceneBattleAction.InitPlayer(sceneBattle.BattlePalyer);
    }

    /// <summary>
    /// 按动画显示第一批怪物卡牌
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowMonsterCards()
    {
        // Runs in three steps: place the cards at their start position, animate their entry, then
        // mark them as on the battleground. It is also reused by InitNextBattle for the next wave.
        float duration = sceneBattleAction.ShowNewMonsterCardsInStartPos(sceneBattle.MonsterCards.battleground);
        yield return new WaitForSeconds(duration);

        duration = sceneBattleAction.ShowMonsterEnterBattleground(sceneBattle.MonsterCards.battleground);
        yield return new WaitForSeconds(duration);

        sceneBattleAction.MonsterCardOnInBattleground(sceneBattle.MonsterCards.battleground);

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// 按动画显示新卡牌
    /// </summary>
    IEnumerator ShowHandCards()
    {
        // Cards appear at the start position first, and only then are moved to their slots. Each
        // step waits its own duration.
        float duration = sceneBattleAction.ShowNewHandCardsInStartPos(sceneBattle.PlayerCards.hand);
        yield return new WaitForSeconds(duration);
        duration = sceneBattleAction.MoveHandCardsToRightPos(sceneBattle.PlayerCards.hand);
        yield return new WaitForSeconds(duration);

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// 调整手牌位置
    /// </summary>
    IEnumerator AdjustHandCardsPosition()
    {
        // With an empty hand there is nothing to lay out, so no wait happens.
        if (sceneBattle.PlayerCards.hand.Count == 0)
        {
            yield break;
        }
        float duration = sceneBattleAction.AdjustHandCardsPosition(sceneBattle.PlayerCards.hand);
        yield return new WaitForSeconds(duration);
    }

    /// <summary>
    /// Uses the card through the player controller and stores the payload for settlement. It then
    /// resolves targets with the defence flag false and hits them. If no monster is targeted, it
    /// advances without waiting.
    /// </summary>
    IEnumerator PlayerAttack(PlayerCard playerCard, int monsterCardInstanceId)
    {
        PlayerCardUsePayload cardUsePayload = playerController.UseCardForAttack(playerCard);
        _playerAttackPayload = cardUsePayload;

        sceneBattleAction.PlayerCardBeUsed(playerCard);

        List<NewMonsterCard> monsterCards = sceneBattle.GetTargetMonsterCards(cardUsePayload, monsterCardInstanceId, false);
        if (monsterCards.Count > 0)
        {
            MonsterBeAttackPayload monsterBeAttackPayload = sceneBattleAction.MonsterBeAttated(cardUsePayload, monsterCards);
            // Thorns returned by the hit monsters are kept on the payload, so SettlePlayerAction
            // can damage the player after the attack animation.
            cardUsePayload.monserThorns = monsterBeAttackPayload.thorns;

            yield return new WaitForSeconds(monsterBeAttackPayload.animDuratin);
        }

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// Uses a defence card. Targets are resolved with the defence flag true. A non-transfer card
    /// hits the targets right away. A transfer card only records their ids in
    /// effectedMonsterCardIds, because the damage it redirects is not known until the monster
    /// attacks in SettleMonsterAttack.
    /// </summary>
    IEnumerator PlayerDefence(PlayerCard playerCard, int monsterCardInstanceId)
    {
        PlayerCardUsePayload cardUserPayload = playerController.UseCardForDefence(playerCard);
        _playerDefencePayload = cardUserPayload;

        sceneBattleAction.PlayerCardBeUsed(playerCard);

        List<NewMonsterCard> monsterCards = sceneBattle.GetTargetMonsterCards(cardUserPayload, monsterCardInstanceId, true);
        if (monsterCards.Count > 0)
        {
            if (cardUserPayload.willTransferDamage == false)
            {
                float duration = sceneBattleAction.MonsterBeDefenceAttacked(cardUserPayload, monsterCards);

                yield return new WaitForSeconds(duration);
            }
            else
            {
                List<int> monserCardIds = new List<int>();
                foreach (var item in monsterCards)
                {
                    monserCardIds.Add(item.InstanceId);
                }
                cardUserPayload.effectedMonsterCardIds.AddRange(monserCardIds);
            }
        }

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// 结算玩家出牌之后的效果
    /// </summary>
    IEnumerator SettlePlayerAction()
    {
        // Reads the stored attack payload and applies its results in a fixed order: thorns, then a
        // dead-monster check, then buffs, then recoveries and draws, then lethal rewards, then
        // after-attack hooks. It then refreshes the hand and replays any deferred call-up before
        // advancing.
        PlayerCardUsePayload playerAttackPayload = this._playerAttackPayload;
        this._playerAttackPayload = null;
        if (playerAttackPayload.monserThorns > 0)
        {
            playerController.TakeMonserThorns(playerAttackPayload.monserThorns);
        }

        // A positive duration from this check is treated below as the sign that the attack killed
        // something. For example, a return of 0 skips every ByLethal reward.
        float duration = sceneBattleAction.CheckMonsterAlive(sceneBattle.MonsterCards.battleground);
        yield return new WaitForSeconds(duration);

        sceneBattleAction.AddBuffsToMonster(playerAttackPayload.buffsToMonster, playerAttackPayload.effectedMonsterCardIds);
        playerController.AddBuffs(playerAttackPayload.buffsToPlayer);
        //处理buff的顺序很重要，时间点很重要。先加上buff，才好后续处理
        if (playerAttackPayload.clearDebuff)
        {
            playerController.ClearDebuff();
        }
        if (playerAttackPayload.lifeRecover > 0)
        {
            playerController.RecoveLife(playerAttackPayload.lifeRecover);
        }
        if (playerAttackPayload.actionRecover > 0)
        {
            playerController.RecoveAction(playerAttackPayload.actionRecover);
        }
        if (playerAttackPayload.hiddenRecover > 0)
        {
            playerController.RecoveHidden(playerAttackPayload.hiddenRecover);
        }
        if (playerAttackPayload.atrocityRecover > 0)
        {
            playerController.RecoveAtrocity(playerAttackPayload.atrocityRecover);
        }
        if (playerAttackPayload.drawCards>0)
        {
            // The draw count is capped by PlayerDrawMultipleCards at free hand slots. A draw of 3
            // with 4 cards in hand gives 1 card.
            yield return PlayerDrawMultipleCards(playerAttackPayload.drawCards, true);
        }
        if (duration>0)
        {
            //怪物死亡之后的奖励
            if (playerAttackPayload.lifeRecoverByLethal > 0)
            {
                playerController.RecoveLife(playerAttackPayload.lifeRecoverByLethal);
            }
            if (playerAttackPayload.drawCardsByLethal > 0)
            {
                yield return PlayerDrawMultipleCards(playerAttackPayload.drawCardsByLethal, true);
            }
            if (playerAttackPayload.atrocityRecoverByLethal > 0)
            {
                playerController.RecoveAtrocity(playerAttackPayload.atrocityRecoverByLethal);
            }
        }

        if (playerAttackPayload.isAttackCard)
        {
            // Only attack cards trigger AfterMonsterBeAttacked on the affected monsters.
            // Non-attack cards skip it.
            sceneBattleAction.AfterMonsterBeAttacked(playerAttackPayload, playerAttackPayload.effectedMonsterCardIds);
        }

        playerController.AfterCardUse(playerAttackPayload);

        yield return sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);

        // The field is cleared before the call-up runs, so the same call-up cannot be replayed by
        // a later settlement.
        if (_monsterCallUpArgsInOtherStage != null)
        {
            MonsterCallUpEventArgs callUpArgs = _monsterCallUpArgsInOtherStage;
            _monsterCallUpArgsInOtherStage = null;
            yield return CallUpMonsters(callUpArgs);
        }

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// Settles one monster attack, either a normal one or a special one. The attacker comes from
    /// the special payload or from the current acting monster. If none is found, it advances at
    /// once. Otherwise it animates the attack, checks for deaths, applies the hit and any
    /// defence-card results, and then either repeats for a double hit or ends this monster's
    /// action.
    /// </summary>
    IEnumerator SettleMonsterAttack(bool disablePlayerDefence)
    {
        if (disablePlayerDefence)
        {
            //如果玩家没有选择防御，需要停顿一下
            yield return new WaitForSeconds(0.2f);
        }

        NewMonsterCard monsterCard = null;
        if (sceneBattle.Round.monsterInSpecialAttack)
        {
            monsterCard = sceneBattle.GetMonsterCard(_monsterSpecialAttackPayload.monsterCardInstanceId);
        }
        else
        {
            monsterCard = sceneBattle.GetCurrentMonsterInAction();
        }
        if (monsterCard == null)
        {
            sceneBattle.ProceedNextStage();
            yield break;
        }

        // Taken once and cleared. It is null if the player skipped defence or had no usable
        // defence card.
        PlayerCardUsePayload playerDefencePayload = this._playerDefencePayload;
        this._playerDefencePayload = null;
        MonsterAttackPayload attackPayload = null;
        if (playerDefencePayload != null)
        {
            sceneBattleAction.AddBuffsToMonster(playerDefencePayload.buffsToMonster, playerDefencePayload.effectedMonsterCardIds);
        }

        // A special attack always settles. A normal attack asks the monster whether it may settle.
        bool canSettleAttack;
        if (sceneBattle.Round.monsterInSpecialAttack)
        {
            canSettleAttack = true;
        }
        else
        {
            canSettleAttack = monsterCard.CanSettleAttack();
        }

        if (canSettleAttack)
        {
            // Transfer defence: after the attack animation plus 0.1s, the monster's attack value
            // is copied into the defence payload and dealt to the monsters recorded in
            // PlayerDefence. For example, an attack of 6 becomes a defence hit of 6 on those ids.
            if (playerDefencePayload != null && playerDefencePayload.willTransferDamage == true)
            {
                attackPayload = sceneBattleAction.MonsterCardAttackBack(monsterCard,_monsterSpecialAttackPayload, false);
                _monsterSpecialAttackPayload = null;
                yield return new WaitForSeconds(attackPayload.animDuration+0.1f);

                playerDefencePayload.attack = attackPayload.attack;
                float animDuration = sceneBattleAction.MonsterBeDefenceAttacked(playerDefencePayload, playerDefencePayload.effectedMonsterCardIds);
                yield return new WaitForSeconds(animDuration);
            }
            else
            {
                attackPayload = sceneBattleAction.MonsterCardAttackBack(monsterCard, _monsterSpecialAttackPayload, false);
                _monsterSpecialAttackPayload = null;
                yield return new WaitForSeconds(attackPayload.animDuration);
            }
            // Some attacks kill the attacker itself. The alive check that follows then handles the
            // removal.
            if (attackPayload.willMakeSelfDead)
            {
                monsterCard.MakeSelfDead();
            }
        }
        else
        {
            // When the attack cannot settle, MonsterCardAttackBack gets true as its last argument,
            // and the player takes no hit below.
            attackPayload = sceneBattleAction.MonsterCardAttackBack(monsterCard, _monsterSpecialAttackPayload, true);
            yield return new WaitForSeconds(attackPayload.animDuration);
        }

        // Deaths from the transferred or self-inflicted damage are resolved before the player
        // takes the hit.
        float duration = sceneBattleAction.CheckMonsterAlive(sceneBattle.MonsterCards.battleground);
        yield return new WaitForSeconds(duration);

        if (canSettleAttack)
        {
            // The defence payload, which may be null, is passed along so TakeAttack can account
            // for the player's defence card.
            float animDuration = playerController.TakeAttack(attackPayload, playerDefencePayload);
            yield return new WaitForSeconds(animDuration);

            // On-hit monster effects, the random hand discard and the attack buff all need damage
            // above zero. A fully blocked attack triggers none of them.
            if (attackPayload.damageInflict > 0)
            {
                monsterCard.OnDamageToPlayer(attackPayload);
                if (attackPayload.willDiscardHandcard)
                {
                    yield return RandomDiscardHandCard();
                }
            }
            if (attackPayload.attackBuff != null && attackPayload.damageInflict>0)
            {
                playerController.AddBuffs(new List<Buff>() { attackPayload.attackBuff});
            }
        }

        // Defence card rewards are applied after the hit, in the same order as in
        // SettlePlayerAction but without lethal rewards.
        if (playerDefencePayload != null)
        {
            playerController.AddBuffs(playerDefencePayload.buffsToPlayer);
            if (playerDefencePayload.clearDebuff)
            {
                playerController.ClearDebuff();
            }
            if (playerDefencePayload.lifeRecover > 0)
            {
                playerController.RecoveLife(playerDefencePayload.lifeRecover);
            }
            if (playerDefencePayload.actionRecover > 0)
            {
                playerController.RecoveAction(playerDefencePayload.actionRecover);
            }
            if (playerDefencePayload.hiddenRecover > 0)
            {
                playerController.RecoveHidden(playerDefencePayload.hiddenRecover);
            }
            if (playerDefencePayload.atrocityRecover > 0)
            {
                playerController.RecoveAtrocity(playerDefencePayload.atrocityRecover);
            }
            if (playerDefencePayload.drawCards > 0)
            {
                yield return PlayerDrawMultipleCards(playerDefencePayload.drawCards, true);
            }
            if (playerDefencePayload.isAttackCard)
            {
                sceneBattleAction.AfterMonsterBeAttacked(playerDefencePayload, playerDefencePayload.effectedMonsterCardIds);
            }
            playerController.AfterCardUse(playerDefencePayload);
        }
        yield return new WaitForSeconds(0.2f);

        // A monster with double hits left marks the round and advances with the second argument
        // true, the same call used to enter a special attack. Its distance is not decreased yet.
        if (monsterCard.HasDoubleHitsLeft())
        {
            sceneBattle.SetMonsterInDoubleHitAttack(true);
            sceneBattle.ProceedNextStage(false, true);
        }
        else
        {
            if (sceneBattle.Round.monsterInSpecialAttack == false)
            {
                // Only normal attacks reduce the monster's distance. Special attacks leave it
                // unchanged.
                monsterCard.DecreaseDinstance();
            }

            // The round is broken once the monster in the last position has finished acting.
            bool isLastPositionMonster = monsterCard.position == sceneBattle.GetLastMonsterPosition();
            sceneBattle.ProceedNextStage(breakRound: isLastPositionMonster);
        }
    }

    /// <summary>
    /// Draws a single card and charges actionCosume to the player. The new card is taken from the
    /// end of the hand: a hand of 4 after the draw shows index 3. Input is blocked around the whole
    /// animation only when blockUseAction is set, and OnDrawCards fires only for draws the player
    /// caused.
    /// </summary>
    private IEnumerator PlayerDrawCard(int actionCosume, bool blockUseAction, bool causeByPlayer = false)
    {
        if (blockUseAction)
        {
            sceneBattle.BlockPlayerAction();
        }

        playerController.ApplyDrawCardConsume(actionCosume);

        sceneBattle.DrawCardsToHand(1);
        int lastHandCardSort = sceneBattle.PlayerCards.hand.Count - 1;
        PlayerCard newHandCard = sceneBattle.PlayerCards.hand[lastHandCardSort];
        float duration = sceneBattleAction.ShowNewHandCard(newHandCard, lastHandCardSort);
        yield return new WaitForSeconds(duration);
        if (causeByPlayer)
        {
            playerController.OnDrawCards(newHandCard);
        }

        duration = sceneBattleAction.AdjustHandCardsPosition(sceneBattle.PlayerCards.hand);
        yield return new WaitForSeconds(duration);

        if (blockUseAction)
        {
            sceneBattle.ResumePlayerAction();
        }
    }

    /// <summary>
    /// Shows a round banner for 1.4 seconds through a RoundStateChange event. A request for the
    /// type already recorded does nothing. With isIgnoreChange, the type is recorded without
    /// showing anything, which suppresses a later banner of the same type.
    /// </summary>
    private IEnumerator ShowRoundChangeImage(RoundType roundType, bool blockUseAction, bool isIgnoreChange = false)
    {
        if (roundType == _roundType)
        {
            //已经是当前阶段了，不需要播放。（一般是因为同一类型阶段在申请播放）
            yield break;
        }
        _roundType = roundType;
        if (isIgnoreChange)
        {
            yield break;
        }
        Debug.Log($"当前回合是 {roundType}");

        if(blockUseAction)
        {
            sceneBattle.BlockPlayerAction();
        }

        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.RoundStateChange.ToString(), null, new RoundStageChangeEvent(roundType));
        float duration = 1.4f;
        yield return new WaitForSeconds(duration);

        if (blockUseAction)
        {
            sceneBattle.ResumePlayerAction();
        }
    }

    /// <summary>
    /// Draws up to count cards without overfilling the hand, which is capped at 5. For example, 3
    /// in hand with count 4 gives 2 draws. Input is blocked once around all draws, and the inner
    /// draws are called with blocking off and no action cost. A full hand, or a count of zero or
    /// less, does nothing.
    /// </summary>
    private IEnumerator PlayerDrawMultipleCards(int count, bool causeByPlayer = false)
    {
        int cardCountInHand = sceneBattle.PlayerCards.hand.Count;
        int realCount = Mathf.Min(5 - cardCountInHand, count);

        if (realCount > 0)
        {
            sceneBattle.BlockPlayerAction();

            for (int i = 0; i < realCount; i++)
            {
                yield return PlayerDrawCard(0, false, causeByPlayer);
            }

            sceneBattle.ResumePlayerAction();
        }
    }

    /// <summary>
    /// Pays the redraw cost, sends every hand card back to the deck, draws a fresh five and
    /// animates them the same way ShowHandCards does, with input blocked throughout.
    /// </summary>
    private IEnumerator PlayerRedrawHandCards(int actionCosume)
    {
        sceneBattle.BlockPlayerAction();

        playerController.ApplyDrawCardConsume(actionCosume);
        sceneBattleAction.DiscardHandCardsForRedraw(sceneBattle.PlayerCards.hand);
        sceneBattle.MoveAllHandCardsToDeck();

        sceneBattle.DrawCardsToHand(5);
        float duration = sceneBattleAction.ShowNewHandCardsInStartPos(sceneBattle.PlayerCards.hand);
        yield return new WaitForSeconds(duration);
        duration = sceneBattleAction.MoveHandCardsToRightPos(sceneBattle.PlayerCards.hand);
        yield return new WaitForSeconds(duration);

        sceneBattle.ResumePlayerAction();
    }

    /// <summary>
    /// The attack banner is shown only on entry from hand drawing or a new round, so returning to
    /// PlayerInAction from other stages does not replay it.
    /// </summary>
    private IEnumerator HandlePlayerInAction(SceneBattle.BattleStage preStage)
    {
        sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);
        if (preStage == SceneBattle.BattleStage.HandCardsDrawing || preStage == SceneBattle.BattleStage.NewRoundIniting)
        {
            yield return ShowRoundChangeImage(RoundType.AttackRound, true);
        }

        if (!sceneBattle.HasAnyCardCanUseInPlayerActionOrDrawCard())
        {
            Debug.Log("提示用户点击回合结束按钮，未完成！！！");
        }
    }

    /// <summary>
    /// Runs one monster's feature step. On first entry it sets the in-feature flag and picks the
    /// next monster to act, showing the enemy banner when that monster is in the first position. On
    /// re-entry, while the flag is still set, it reuses the current acting monster.
    /// </summary>
    private IEnumerator MonsterFeatureEffect()
    {
        sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);
        sceneBattle.SetMonsterInDoubleHitAttack(false);

        NewMonsterCard monsterCard = null;
        if (sceneBattle.Round.monsterInFeatureEffect)
        {
            monsterCard = sceneBattle.GetCurrentMonsterInAction();
        }
        else
        {
            sceneBattle.SetMonsterInFeatureEffect(true);

            monsterCard = sceneBattle.GetNextMonsterToAction();
            if (monsterCard != null && sceneBattle.GetFirstMonsterPosition() == monsterCard.position)
            {
                yield return ShowRoundChangeImage(RoundType.EnemyRound, false);
            }
        }

        if (monsterCard != null)
        {
            // Life recovery comes first, then a death check on this monster alone, before its
            // feature can fire.
            monsterCard.RecoveLife();
            float duration = sceneBattleAction.CheckMonsterAlive(new List<NewMonsterCard>() { monsterCard});
            yield return new WaitForSeconds(duration);

            //等待怪物动作执行完毕再通知
            if (monsterCard.CanEffectFeature())
            {
                duration = sceneBattleAction.MonsterCardFeatureEffect(monsterCard);
                if (duration < 0)
                {
                    //说明怪物死了，不进行行动
                    yield break;
                }
                else if (duration > 0)
                {
                    yield return new WaitForSeconds(duration + 0.1f);
                }
            }
        }

        sceneBattle.SetMonsterInFeatureEffect(false);
        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// Runs the acting monster's normal attack. The enemy round type is recorded silently, because
    /// the banner was already shown during the feature step. A monster that cannot attack loses
    /// distance and breaks the round. A null monster, which can happen after a special attack, also
    /// breaks the round.
    /// </summary>
    IEnumerator MonsterAttack()
    {
        sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);
        NewMonsterCard monsterCard = sceneBattle.GetCurrentMonsterInAction();
        if (monsterCard != null)
        {
            yield return ShowRoundChangeImage(RoundType.EnemyRound, false, true);

            yield return DoBeforeTakerAttack(monsterCard);

            if (monsterCard.CanAttack())
            {
                // Resets the once-flag after a real attack, so the next attack by any monster runs
                // BeforeTakerAttack again.
                doOnceTime = false;
                float duration = sceneBattleAction.MonsterCardAttack(monsterCard, sceneBattle.Round.monsterInDoubleHitAttack);
                yield return new WaitForSeconds(duration);

                sceneBattle.ProceedNextStage();
            }
            else
            {
                monsterCard.DecreaseDinstance();
                sceneBattle.ProceedNextStage(breakRound: true);
            }
        }
        else
        {
            sceneBattle.ProceedNextStage(breakRound: true);//怪物释放特殊技能之后，currentInActionMonster 会变为空
        }
    }

    /// <summary>
    /// Alternating guard for DoBeforeTakerAttack. If the flag is already set, the call only clears
    /// it. Otherwise BeforeTakerAttack runs and the flag is set. Trace: false → hook runs, flag
    /// true → MonsterAttack resets it to false if the monster attacks. If the monster cannot
    /// attack, the flag stays true, and the next call is skipped and resets it.
    /// </summary>
    bool doOnceTime = false;
    IEnumerator DoBeforeTakerAttack(NewMonsterCard monster, bool isDoOnceTime = true)
    {
        if (doOnceTime)
        {
            doOnceTime = false;
            yield break;
        }
        monster.BeforeTakerAttack(PlayerCardType.None);

        if (isDoOnceTime)
        {
            doOnceTime = true;
        }
    }

    /// <summary>
    /// Marks the round as a special attack and animates the attacker named by the stored payload,
    /// which HandleMonsterSpecialAttack must have set. When the payload disables defence, the stage
    /// advance breaks the round, and settlement is then entered from EnemySpecialAttacking.
    /// </summary>
    IEnumerator MonsterSpecialAttack()
    {
        sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);
        sceneBattle.SetMonsterInSpecialAttack(true);

        NewMonsterCard monsterCard = sceneBattle.GetMonsterCard(_monsterSpecialAttackPayload.monsterCardInstanceId);
        float duration = sceneBattleAction.MonsterCardAttack(monsterCard, false);
        yield return new WaitForSeconds(duration);

        sceneBattle.ProceedNextStage(breakRound: _monsterSpecialAttackPayload.disablePlayerDefence);
    }

    /// <summary>
    /// With no usable defence card, it advances at once, leaving the defence payload null.
    /// Otherwise the monster is put in stand-by and the defence banner blocks input for its
    /// duration. After that, the stage waits for a PlayerDefence or skip event.
    /// </summary>
    private void PlayerInDefence()
    {
        if (!sceneBattle.HasAnyCardCanUseInDefencing())
        {
            sceneBattle.ProceedNextStage();
            return;
        }

        NewMonsterCard monsterCard = sceneBattle.GetCurrentMonsterInAction();
        sceneBattleAction.MonsterCardAttackStandBy(monsterCard);

        StartCoroutine(ShowRoundChangeImage(RoundType.DefenceRound, true));
    }

    /// <summary>
    /// Settles monsters and player for the round and clears the double-hit flag before advancing,
    /// so a fresh round never starts inside a double hit.
    /// </summary>
    private void RoundSettle()
    {
        sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);
        sceneBattleAction.MonsterCardsRoundSettle(sceneBattle.MonsterCards.battleground);

        playerController.AfterRoundSettle();

        sceneBattle.SetMonsterInDoubleHitAttack(false);
        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// Prepares the round, then draws at most one card, and only if the hand has fewer than 5
    /// cards.
    /// </summary>
    IEnumerator StartNewRound()
    {
        sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);

        sceneBattle.PrepareNewRound();

        playerController.AfterNewRoundStart();

        if (sceneBattle.PlayerCards.hand.Count < 5)
        {
            yield return PlayerDrawCard(0, true);
        }

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// Closes the previous round for the player, refills the hand to five, pauses 0.5s, builds the
    /// next wave, and then animates it in with ShowMonsterCards.
    /// </summary>
    IEnumerator InitNextBattle()
    {
        playerController.AfterRoundSettle();

        playerController.BeforeNewBattleStart();

        if (sceneBattle.PlayerCards.hand.Count < 5)
        {
            yield return PlayerDrawMultipleCards(5);
        }

        yield return new WaitForSeconds(0.5f);

        sceneBattle.PrepareNewBattle();
        yield return ShowMonsterCards();

        sceneBattle.ProceedNextStage();
    }

    /// <summary>
    /// A position of None places monsterCount monsters at random free positions. A concrete
    /// position places exactly one there. When nothing can be placed, it logs and returns, and the
    /// caller carries on with its own flow.
    /// </summary>
    private IEnumerator CallUpMonsters(MonsterCallUpEventArgs args)
    {
        List<NewMonsterCard> newMonsterCards = null;
        if (args.position == MonsterPosition.None)
        {
            newMonsterCards = sceneBattle.CreateMonserInRandomPosition(args.monsterCardId, args.monsterCount);
        }
        else
        {
            NewMonsterCard newMonsterCard = sceneBattle.CreateMonserInPosition(args.monsterCardId, args.position);
            newMonsterCards = new List<NewMonsterCard>() { newMonsterCard };
        }

        if (newMonsterCards.Count == 0)
        {
            Debug.Log("没有空余位置召唤怪物");
            yield break;
        }

        sceneBattle.AddMonstersToBattleground(newMonsterCards);
        sceneBattleAction.ShowNewMonsterCardsInStartPos(newMonsterCards);

        // Only a brief 0.02s gap separates placing the cards from their entry animation. The
        // start-position duration is not waited.
        yield return new WaitForSeconds(0.02f);

        float duration = sceneBattleAction.ShowMonsterEnterBattleground(newMonsterCards);
        yield return new WaitForSeconds(duration);

        sceneBattleAction.MonsterCardOnInBattleground(newMonsterCards);
        sceneBattle.MonsterAccessor.HandleNewMonserInBattleground();

        // Buffs are added only after the new monsters are on the battleground and the accessor has
        // handled them.
        if (args.buffToMonster.Count > 0)
        {
            foreach (NewMonsterCard monsterCard in newMonsterCards)
            {
                monsterCard.AddBuffs(args.buffToMonster);
            }
        }
    }

    /// <summary>
    /// The fixed 1.6s delay comes before the swap, and the swap itself is the same as a transfer.
    /// </summary>
    private IEnumerator TransformMonster(MonsterTransferArgs args)
    {
        float duration = 1.6f;
        yield return new WaitForSeconds(duration);
        yield return TransferMonster(args);
    }

    /// <summary>
    /// Replaces one monster with another at the same position. The source is looked up by instance
    /// id when it is positive, and otherwise picked at random by card id. If no source is found,
    /// nothing happens. The source is removed from the model before its destroy animation is waited
    /// on, so the new monster can take its position.
    /// </summary>
    private IEnumerator TransferMonster(MonsterTransferArgs args)
    {
        NewMonsterCard monsterCardTransferFrom = null;
        if (args.monsterCardInstanceIdTransferFrom > 0)
        {
            monsterCardTransferFrom = sceneBattle.GetMonsterCard(args.monsterCardInstanceIdTransferFrom);
        }
        else
        {
            monsterCardTransferFrom = sceneBattle.RandomGetMonsterCardWithIdInBattleground(args.monsterCardIdTransferFrom);
        }

        if (monsterCardTransferFrom == null)
        {
            yield break;
        }

        MonsterCallUpEventArgs callUpArgs = new MonsterCallUpEventArgs(args.monsterCardIdTransferTo, 1, monsterCardTransferFrom.position);
        callUpArgs.buffToMonster.AddRange(args.buffToMonster);

        float duration = sceneBattleAction.DestoryMonsterDirectly(monsterCardTransferFrom);
        sceneBattle.RemoveMonsterFromBattleground(monsterCardTransferFrom.InstanceId);
        yield return new WaitForSeconds(duration);

        yield return CallUpMonsters(callUpArgs);
    }

    /// <summary>
    /// UnityEngine.Random.Range with ints excludes the upper bound, so a hand of 4 picks an index
    /// from 0 to 3. The card animates out, returns to the deck, and the rest of the hand is
    /// realigned.
    /// </summary>
    IEnumerator RandomDiscardHandCard()
    {
        int count = sceneBattle.PlayerCards.hand.Count;
        if (count == 0)
        {
            yield break;
        }
        int sortInHand = UnityEngine.Random.Range(0, count);
        PlayerCard handCard = sceneBattle.PlayerCards.hand[sortInHand];
        yield return new WaitForSeconds(sceneBattleAction.AnimDropHandCard(handCard));
        sceneBattle.MoveHandCardToDeck(sortInHand);
        sceneBattleAction.PlayerCardBeDiscard(handCard);

        yield return AdjustHandCardsPosition();
    }

    /// <summary>
    /// A dead player gets only the failure event, with no rewards. Otherwise the reward life
    /// recovery plays, with a one-second wait, before the career state is captured, so the stored
    /// life includes it. Then the victory event is sent.
    /// </summary>
    IEnumerator SettleBattle()
    {
        if (sceneBattle.BattlePalyer.State.isDead)
        {
            BattleEndSettleEvent failEvent = BattleEndSettleEvent.CreateFailureEventArgs(sceneBattle.PlayData);
            Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.BattleEndSettle.ToString(), null, failEvent);
            yield break;
        }

        BattleRewardProperties battleRewardProperties = sceneBattle.BattleReward;
        if (battleRewardProperties.lifeRecover>0)
        {
            playerController.RecoveLife(battleRewardProperties.lifeRecover, true);
            yield return new WaitForSeconds(1);//等待恢复效果播放
        }

        CareerState careerState = new CareerState()
        {
            careerId = sceneBattle.BattlePalyer.State.careerId,
            life = sceneBattle.BattlePalyer.State.life,
            reviveHasUsed = sceneBattle.BattlePalyer.State.reviveHasUsed,
        };

        BattleEndSettleEvent eventArgs = BattleEndSettleEvent.CreateVistoryEventArgs(battleRewardProperties, sceneBattle.PlayData, careerState);
        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.BattleEndSettle.ToString(), null, eventArgs);
    }

    /// <summary>
    /// A discard counts toward the used-card total and returns the card to the deck. The layout
    /// coroutine is started without waiting.
    /// </summary>
    private void HandleCardBeDiscardEvent(int sortInHand)
    {
        sceneBattle.IncreaseCardUsedCount(1);

        sceneBattle.MoveHandCardToDeck(sortInHand);
        StartCoroutine(AdjustHandCardsPosition());

        if (sceneBattle.CurrentBattleStage == SceneBattle.BattleStage.PlayerInAction && !sceneBattle.HasAnyCardCanUseInPlayerActionOrDrawCard())
        {
            Debug.Log("提示用户点击回合结束按钮，未完成！！！");
        }
    }

    /// <summary>
    /// Used cards follow the same path as discards: they are counted, returned to the deck and
    /// realigned.
    /// </summary>
    private void HandleCardBeUsedEvent(int sortInHand)
    {
        sceneBattle.IncreaseCardUsedCount(1);

        sceneBattle.MoveHandCardToDeck(sortInHand);
        StartCoroutine(AdjustHandCardsPosition());
    }

    private void HandlePlayerDrawCardEvent()
    {
        //出牌阶段才能抽卡
        if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.PlayerInAction)
        {
            if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.PlayerActionBlocking)
            {
                // A press during PlayerActionBlocking is ignored silently. Any other stage shows
                // tip 10.
                Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs(10));
            }

            return;
        }

        // The count event is recorded before the draw is validated, so presses rejected below are
        // still counted.
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.CardRefresh);

        if (sceneBattle.Round.IsDrawCardWillReDrawAll())
        {
            // Example: a redrawHandCardsCount of 1 makes the redraw cost 3 action.
            int actionCosume = sceneBattle.Round.redrawHandCardsCount + 2;//行动力正好是行动重抽的数量+2
            if (!playerController.CheckIfActionSufficient(actionCosume))
            {
                NotificationUtil.ShowNotification(NotifyType.CantReDarwCardBecauseLackOfAction);
                Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs(8));

                return;
            }

            StartCoroutine(PlayerRedrawHandCards(actionCosume));
        }
        else
        {
            // A normal draw needs room in the hand and 5 action. PlayerDrawCard then deducts those
            // 5 and blocks input while the card animates.
            if (sceneBattle.PlayerCards.hand.Count >= 5)
            {
                NotificationUtil.ShowNotification(NotifyType.HandCardIsFull);
                Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs(9));

                return;
            }

            if (!playerController.CheckIfActionSufficient(5))
            {
                NotificationUtil.ShowNotification(NotifyType.CantDrawCardBecauseLackOfAction);
                Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.TipsChange.ToString(), null, new TipsEventArgs(7));
                return;
            }

            //抽卡
            StartCoroutine(PlayerDrawCard(5, true));
            playerController.AfterPlayerClickDrawCardButton();

            sceneBattleAction.UpdateShowAllHandCards(sceneBattle.PlayerCards.hand);
        }
    }

    /// <summary>
    /// Ignored outside the player's action stage or for cards the controller refuses. Usage
    /// counters and play data are updated before the attack coroutine starts.
    /// </summary>
    private void HandlePlayerAttackEvent(object sender, EventArgs e)
    {
        if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.PlayerInAction)
        {
            return;
        }

        PlayerAttackEventArgs args = e as PlayerAttackEventArgs;
        bool canUse = playerController.CheckIfCardCanUse(args.playerCard);
        if (!canUse)
        {
            return;
        }

        sceneBattle.IncreaseCardUsedCount(1);
        sceneBattle.AddBattlePlayData(new BattlePlayData(1, 0, 0));
        StartCoroutine(PlayerAttack(args.playerCard, args.monsterCardInstanceId));
    }

    /// <summary>
    /// Same gate as attacks, but only during PlayerDefencing. The coroutine stores the defence
    /// payload for SettleMonsterAttack.
    /// </summary>
    private void HandlePlayerDefence(object sender, EventArgs e)
    {
        if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.PlayerDefencing)
        {
            return;
        }

        PlayerDefenceEventArgs args = e as PlayerDefenceEventArgs;
        bool canUse = playerController.CheckIfCardCanUse(args.playerCard);
        if (!canUse)
        {
            return;
        }

        sceneBattle.IncreaseCardUsedCount(1);
        sceneBattle.AddBattlePlayData(new BattlePlayData(1, 0, 0));
        StartCoroutine(PlayerDefence(args.playerCard, args.monsterCardInstanceId));
    }

    /// <summary>
    /// Removes the dead monster from the model and counts one kill in the play data.
    /// </summary>
    private void HandleMonsterDead(int monsterCardInstanceId)
    {
        sceneBattle.RemoveMonsterFromBattleground(monsterCardInstanceId);
        sceneBattle.AddBattlePlayData(new BattlePlayData(0, 1, 0));
    }

    private void HandlePlayerSkipAction()
    {
        if (sceneBattle.CurrentBattleStage == SceneBattle.BattleStage.PlayerInAction)
        {
            // Ending the attack phase hands the turn on with the break-round flag set.
            playerController.AfterPlayerAttackRoundEnd();
            sceneBattle.ProceedNextStage(breakRound: true);
        }
        else if (sceneBattle.CurrentBattleStage == SceneBattle.BattleStage.PlayerDefencing)
        {
            // Skipping defence advances with no stored defence payload. SettleMonsterAttack then
            // settles the hit with null and without the pause used after special attacks.
            sceneBattle.ProceedNextStage();
        }
    }

    /// <summary>
    /// During the feature stage the call-up runs at once. At any other stage it waits in
    /// _monsterCallUpArgsInOtherStage until the next SettlePlayerAction.
    /// </summary>
    private void HandleMonsterCallUp(object sender, EventArgs e)
    {
        MonsterCallUpEventArgs args = e as MonsterCallUpEventArgs;
        if (sceneBattle.CurrentBattleStage == SceneBattle.BattleStage.EnemyFeatureEffecting)
        {
            StartCoroutine(CallUpMonsters(args));
        }
        else
        {
            //处于其他阶段，先存储下来
            _monsterCallUpArgsInOtherStage = args;
        }
    }

    /// <summary>
    /// Accepted only during EnemyFeatureEffecting. The payload is stored before advancing, because
    /// MonsterSpecialAttack reads it as soon as its stage starts.
    /// </summary>
    private void HandleMonsterSpecialAttack(object sender, EventArgs e)
    {
        MonsterSpecialAttackArgs args = e as MonsterSpecialAttackArgs;
        if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.EnemyFeatureEffecting)
        {
            Debug.Log("错误的释放阶段");
            return;
        }

        _monsterSpecialAttackPayload = args.speicalAttackPayload;
        sceneBattle.ProceedNextStage(false, true);
    }

    /// <summary>
    /// Transfers are accepted only during EnemyFeatureEffecting, and the swap coroutine is started
    /// without waiting.
    /// </summary>
    private void HandleMonsterTransfer(object sender, EventArgs e)
    {
        MonsterTransferArgs args = e as MonsterTransferArgs;
        if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.EnemyFeatureEffecting)
        {
            Debug.Log("错误的释放阶段");
            return;
        }

        StartCoroutine(TransferMonster(args));
    }

    private void HandleMonsterTransform(object sender, EventArgs e)
    {
        MonsterTransferArgs args = e as MonsterTransferArgs;
        if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.EnemyFeatureEffecting)
        {
            Debug.Log("错误的释放阶段");
            return;
        }

        StartCoroutine(TransformMonster(args));//变化不能等待，否则立即转化的效果（例如再生）就会无法表现
    }

    /// <summary>
    /// Adds the inflicted damage to the battle play data used in the end-of-battle event.
    /// </summary>
    private void HandlePlayerDamageInflict(int damageValue)
    {
        sceneBattle.AddBattlePlayData(new BattlePlayData(0, 0, damageValue));
    }

    private void HandlePlayerDead()
    {
        //结算阶段也会自行判断，这里应对玩家出牌后死亡的情况
        if (sceneBattle.CurrentBattleStage != SceneBattle.BattleStage.BattleEndSettling)
        {
            sceneBattle.GameOver();
        }
    }
}
