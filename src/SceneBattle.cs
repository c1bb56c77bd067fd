/*
 * Runs one card battle: LoadBattle pulls the starting player, card piles, enemy groups, reward and
 * round from a SceneBattleLoader, and ProceedNextStage then walks a stage machine whose next stage
 * depends on its two flags and on whether monsters remain on the battleground or in later enemy
 * groups. Per-round bookkeeping lives in the BattleRound value, and each change to it is written
 * back through the Round setter, so the single round listener sees the old and new value; stage
 * changes also copy the stage into the round. The other methods cover drawing and returning hand
 * cards, finding monsters by instance id or grid position, choosing attack targets, and creating
 * monsters. Each monster receives the shared MonsterCardAccessor so it can query the battleground
 * without holding the whole scene.
 */
using System;
using System.Collections.Generic;
using static GameState;
using UnityEngine;

public class SceneBattle
{
    /// <summary>
    /// The stage can only change inside this class, because the CurrentBattleStage setter is
    /// private: ProceedNextStage, BlockPlayerAction, ResumePlayerAction and GameOver are the only
    /// ways to move it. Initing is the first member, so it is also the default value of the backing
    /// field.
    /// </summary>
    public enum BattleStage
    {
        Initing, //进行初始化，参数读取并赋值
        EnemyEntering, //敌人登场
        EffectsFiring, //触发增益指令
        HandCardsDrawing, //抽手牌
        PlayerInAction, //玩家行动
        PlayerActionBlocking, //玩家行动中的选牌或出牌被打断
        PlayerActionSettling, //玩家行动结算
        EnemyFeatureEffecting, //怪物攻击前的效果触发
        EnemySpecialAttacking, //怪物特殊攻击
        EnemyAttacking, //怪物攻击
        PlayerDefencing, //玩家防守
        EnemyAttackSettling, //怪物攻击结算
        RoundSettling, //回合结算
        NewRoundIniting, //新回合开始
        NextBattleIniting, //新战斗开始
        BattleEndSettling //战斗结束
    }

    /// <summary>
    /// Builds the start state in LoadBattle and later builds the monster cards for the Create
    /// methods; it is created once in the constructor from the two accessors passed in.
    /// </summary>
    private readonly SceneBattleLoader sceneBattleLoader;
    private BattleStage _currentBattleStage;
    /// <summary>
    /// Single listener slot that SetStateChangeListener replaces rather than adds to; it is called
    /// with the previous stage first and then the new one.
    /// </summary>
    private Action<BattleStage, BattleStage> actionOnStageChange;
    /// <summary>
    /// Single listener slot for round changes, called from the Round setter with the value before
    /// and after each assignment.
    /// </summary>
    private Action<BattleRound, BattleRound> actionOnBattleRoundChange;

    public SceneBattle(GameAssetsAccessor gameAssetsAccessor, GamePropertiesAccessor gamePropertiesAccessor)
    {
        // The backing field already defaults to Initing, so this assignment hits the early return
        // in the setter: no listener runs and Round is not touched here.
        CurrentBattleStage = BattleStage.Initing;
        sceneBattleLoader = new SceneBattleLoader(gameAssetsAccessor, gamePropertiesAccessor);
        // One accessor is shared by the player and by every monster card wired in LoadBattle and
        // the Create methods, so all of them see the same battleground and the same new-monster
        // event.
        MonsterAccessor = new MonsterCardAccessor(this);
    }

    public BattleStage CurrentBattleStage
    {
        get => _currentBattleStage;
        private set
        {
            // Assigning the current stage again does nothing, so neither listener fires and
            // Round.battleStage is not rewritten.
            if (_currentBattleStage == value)
            {
                return;
            }

            var beforeChange = _currentBattleStage;
            _currentBattleStage = value;
            // The stage listener runs before the round is updated below, so inside it
            // Round.battleStage still holds the previous stage.
            if (actionOnStageChange != null)
            {
                actionOnStageChange(beforeChange, _currentBattleStage);
            }

            // Reads the round, edits it and assigns it back through the Round setter so the round
            // listener also sees the stage change; for one change the stage listener fires first
            // and the round listener second.
            var currentRound = Round;
            currentRound.battleStage = _currentBattleStage;
            Round = currentRound;
        }
    }

    private Player _player;

    public Player BattlePalyer
    {
        get => _player;
        private set { _player = value; }
    }

    private PlayerCardsHolder _playerCards;

    public PlayerCardsHolder PlayerCards
    {
        get => _playerCards;
        private set { _playerCards = value; }
    }

    private MonsterCardsHolder _monsterCards;

    public MonsterCardsHolder MonsterCards
    {
        get => _monsterCards;
        private set { _monsterCards = value; }
    }

    public MonsterCardAccessor MonsterAccessor { get; private set; }

    private BattlePlayData _battlePlayData;

    /// <summary>
    /// There is no setter; only AddBattlePlayData changes this value.
    /// </summary>
    public BattlePlayData PlayData
    {
        get { return _battlePlayData; }
    }

    public BattleRewardProperties BattleReward { get; private set; }

    private BattleRound _round;

    /// <summary>
    /// Public setter: any assignment, even one that changes nothing, fires the round listener with
    /// the previous and new value. Code in this class reads the round, edits it and assigns it back
    /// so that each edit is reported.
    /// </summary>
    public BattleRound Round
    {
        get { return _round; }
        set
        {
            var beforChange = _round;
            _round = value;

            if (actionOnBattleRoundChange != null)
            {
                actionOnBattleRoundChange(beforChange, _round);
            }
        }
    }

    /// <summary>
    /// Replaces any earlier stage listener; passing null turns notifications off, because the
    /// setter checks for null.
    /// </summary>
    public void SetStateChangeListener(Action<BattleStage, BattleStage> listener)
    {
        actionOnStageChange = listener;
    }

    public void SetBattleRoundChangeListener(Action<BattleRound, BattleRound> listener)
    {
        actionOnBattleRoundChange = listener;
    }

    /// <summary>
    /// Must run before the stage machine or any helper that reads MonsterCards, PlayerCards or
    /// Round, since those are only filled here. The accessor goes to the player and to the monsters
    /// of every enemy group, not only the current battleground, so monsters of later sub-battles
    /// are already wired when PrepareNewBattle brings them in.
    /// </summary>
    public void LoadBattle()
    {
        var battleStartState = sceneBattleLoader.LoadCurrentBattle();
        BattlePalyer = battleStartState.player;
        PlayerCards = battleStartState.playerCards;
        MonsterCards = battleStartState.monsterCards;
        BattleReward = battleStartState.battleReward;
        Round = battleStartState.round;

        BattlePalyer.SetMonsterCardAccessor(MonsterAccessor);

        foreach (List<NewMonsterCard> enemyGroup in MonsterCards.allEnemies)
        {
            foreach (NewMonsterCard monsterCard in enemyGroup)
            {
                monsterCard.SetMonsterCardAccessor(MonsterAccessor);
            }
        }
    }

    /// <summary>
    /// Narrow view of the scene handed to the player and the monster cards: it exposes the
    /// battleground list, the surround lookup and a new-monster notification, but not the stage
    /// machine.
    /// </summary>
    public class MonsterCardAccessor
    {
        private SceneBattle sceneBattle;

        public MonsterCardAccessor(SceneBattle sceneBattle)
        {
            this.sceneBattle = sceneBattle;
        }

        public event Action ActionOnNewMonserInBattleground;

        public List<NewMonsterCard> GetAllMonserCardsInBattleground()
        {
            // Returns the battleground list held by MonsterCards itself, so changes made through
            // it change the battle.
            return sceneBattle.MonsterCards.battleground;
        }

        public List<NewMonsterCard> GetSurroundMonsterCards(MonsterPosition monsterPosition)
        {
            return sceneBattle.GetSurroundMonsterCards(monsterPosition);
        }

        /// <summary>
        /// Raises ActionOnNewMonserInBattleground for its subscribers; when no one has subscribed,
        /// nothing happens.
        /// </summary>
        public void HandleNewMonserInBattleground()
        {
            if (ActionOnNewMonserInBattleground != null)
            {
                ActionOnNewMonserInBattleground();
            }
        }
    }

    /// <summary>
    /// Moves the stage machine one step. breakRound ends the player's turn or the enemies' turn
    /// early, depending on the stage, and continueAction selects the special-attack or
    /// repeat-attack branch; stages whose case does not read a flag ignore it. PlayerActionBlocking
    /// and BattleEndSettling have no case, so calling this in those stages leaves the stage
    /// unchanged.
    /// </summary>
    public void ProceedNextStage(bool breakRound = false, bool continueAction = false)
    {
        switch (CurrentBattleStage)
        {
            case BattleStage.Initing:
                CurrentBattleStage = BattleStage.EnemyEntering;
                break;
            case BattleStage.EnemyEntering:
                CurrentBattleStage = BattleStage.EffectsFiring;
                break;
            case BattleStage.EffectsFiring:
                CurrentBattleStage = BattleStage.HandCardsDrawing;
                break;
            case BattleStage.HandCardsDrawing:
                CurrentBattleStage = BattleStage.PlayerInAction;
                break;
            case BattleStage.PlayerInAction:
                // Here breakRound ends the player's turn: the enemies' turn starts at
                // EnemyFeatureEffecting and no played card is settled.
                if (breakRound)
                    CurrentBattleStage = BattleStage.EnemyFeatureEffecting;
                else
                    CurrentBattleStage = BattleStage.PlayerActionSettling;
                break;
            case BattleStage.PlayerActionSettling:
                // After a played card is settled, an empty battleground ends the sub-battle: the
                // next enemy group is set up if one remains, otherwise the whole battle ends. If
                // monsters remain, the player keeps acting unless breakRound ends the turn.
                if (IsAllMonsterDead())
                {
                    if (IsThereMoreMonsters())
                        CurrentBattleStage = BattleStage.NextBattleIniting;
                    else
                        CurrentBattleStage = BattleStage.BattleEndSettling;
                }
                else
                {
                    if (breakRound)
                        CurrentBattleStage = BattleStage.EnemyFeatureEffecting;
                    else
                        CurrentBattleStage = BattleStage.PlayerInAction;
                }

                break;
            case BattleStage.EnemyFeatureEffecting:
                // continueAction sends the acting monster into its special attack; without it the
                // monster makes a normal attack.
                if (continueAction)
                {
                    CurrentBattleStage = BattleStage.EnemySpecialAttacking;
                }
                else
                {
                    CurrentBattleStage = BattleStage.EnemyAttacking;
                }

                break;
            case BattleStage.EnemySpecialAttacking:
                // breakRound skips the player's defence and goes straight to settling the special
                // attack.
                if (breakRound)
                {
                    CurrentBattleStage = BattleStage.EnemyAttackSettling;
                }
                else
                {
                    CurrentBattleStage = BattleStage.PlayerDefencing;
                }

                break;
            case BattleStage.EnemyAttacking:
                if (breakRound)
                {
                    // With breakRound the attack is skipped. A monserPositionInAction of None,
                    // which GetNextMonsterToAction stores when it finds no further monster,
                    // settles the round; any other position runs the feature step again.
                    if (Round.monserPositionInAction == MonsterPosition.None)
                        CurrentBattleStage = BattleStage.RoundSettling;
                    else
                        CurrentBattleStage = BattleStage.EnemyFeatureEffecting;
                }
                else
                {
                    CurrentBattleStage = BattleStage.PlayerDefencing;
                }

                break;
            case BattleStage.PlayerDefencing:
                CurrentBattleStage = BattleStage.EnemyAttackSettling;
                break;
            case BattleStage.EnemyAttackSettling:
                // A finished special attack clears its flag and returns to EnemyFeatureEffecting
                // before any death check, so the normal attack flow continues from there.
                if (Round.monsterInSpecialAttack)
                {
                    SetMonsterInSpecialAttack(false);
                    CurrentBattleStage = BattleStage.EnemyFeatureEffecting;
                }
                else
                {
                    // Same end-of-sub-battle check as after the player's action.
                    if (IsAllMonsterDead())
                    {
                        if (IsThereMoreMonsters())
                            CurrentBattleStage = BattleStage.NextBattleIniting;
                        else
                            CurrentBattleStage = BattleStage.BattleEndSettling;
                    }
                    else
                    {
                        // The enemies' turn ends when breakRound is set or no position is in
                        // action. Otherwise continueAction goes straight back to EnemyAttacking
                        // and skips the feature step; without it the feature step runs again.
                        if (breakRound || Round.monserPositionInAction == MonsterPosition.None)
                        {
                            CurrentBattleStage = BattleStage.RoundSettling;
                        }
                        else
                        {
                            if (continueAction)
                                CurrentBattleStage = BattleStage.EnemyAttacking;
                            else
                                CurrentBattleStage = BattleStage.EnemyFeatureEffecting;
                        }
                    }
                }

                break;
            case BattleStage.RoundSettling:
                // The battleground is checked again here, so a sub-battle that is empty at round
                // settlement ends instead of starting a new round.
                if (IsAllMonsterDead())
                {
                    if (IsThereMoreMonsters())
                        CurrentBattleStage = BattleStage.NextBattleIniting;
                    else
                        CurrentBattleStage = BattleStage.BattleEndSettling;
                }
                else
                {
                    CurrentBattleStage = BattleStage.NewRoundIniting;
                }

                break;
            case BattleStage.NewRoundIniting:
                CurrentBattleStage = BattleStage.PlayerInAction;
                break;
            // A new enemy group goes through NewRoundIniting and then straight to PlayerInAction;
            // EnemyEntering, EffectsFiring and HandCardsDrawing are reached only by way of
            // Initing.
            case BattleStage.NextBattleIniting:
                CurrentBattleStage = BattleStage.NewRoundIniting;
                break;
        }
    }

    /// <summary>
    /// Holds a single saved stage, which BlockPlayerAction overwrites on each call.
    /// </summary>
    private BattleStage stageBeforeBlock;

    /// <summary>
    /// Parks the machine in PlayerActionBlocking and remembers the stage to return to;
    /// ProceedNextStage has no case for the blocking stage, so the machine stays there until
    /// ResumePlayerAction.
    /// </summary>
    public void BlockPlayerAction()
    {
        stageBeforeBlock = CurrentBattleStage;
        CurrentBattleStage = BattleStage.PlayerActionBlocking;
    }

    public void ResumePlayerAction()
    {
        // Restores the saved stage through the setter, so the stage listener sees the change from
        // PlayerActionBlocking back to that stage.
        CurrentBattleStage = stageBeforeBlock;
    }

    private bool IsAllMonsterDead()
    {
        return MonsterCards.battleground.Count == 0;
    }

    /// <summary>
    /// Sub-battle indices count from one (see PrepareNewBattle). With three enemy groups, more
    /// remain while currentSubBattleIndex is 1 or 2, and none remain at 3.
    /// </summary>
    private bool IsThereMoreMonsters()
    {
        return Round.currentSubBattleIndex < MonsterCards.allEnemies.Count;
    }

    /// <summary>
    /// Jumps straight to the final stage from any stage; from there ProceedNextStage makes no
    /// further move.
    /// </summary>
    public void GameOver()
    {
        CurrentBattleStage = BattleStage.BattleEndSettling;
    }

    /// <summary>
    /// Draws up to count random cards from the deck into the hand and stops when hand plus drawn
    /// cards reach five or the deck runs out. For example, a hand of 3, a deck of 10 and a count of
    /// 4 draw two cards. A null or empty deck logs an error and draws nothing, but the hand count
    /// is still written to Round.
    /// </summary>
    public void DrawCardsToHand(int count)
    {
        //补牌阶段
        List<PlayerCard> drawPlayerCardsToHand = new List<PlayerCard>();

        if (PlayerCards.deck == null || PlayerCards.deck.Count == 0)
        {
            Debug.LogError("PlayerCards.deck卡牌池没有数据，无法生成手牌");
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                if (PlayerCards.hand.Count + drawPlayerCardsToHand.Count == 5)
                {
                    Debug.Log("手牌已经有5张了");
                    break;
                }
                if (PlayerCards.deck.Count == 0)
                {
                    break;
                }

                // Range with int arguments excludes its upper bound, and the deck is known not to
                // be empty here, so the index is in range. Removing the card from the deck means
                // no card can be drawn twice.
                int randomIndex = UnityEngine.Random.Range(0, PlayerCards.deck.Count);
                PlayerCard getCard = PlayerCards.deck[randomIndex];
                PlayerCards.deck.Remove(getCard);
                drawPlayerCardsToHand.Add(getCard);
            }
        }

        // Drawn cards join the hand in one step after the loop, which is why the cap check adds
        // the cards drawn so far to the hand size.
        PlayerCards.hand.AddRange(drawPlayerCardsToHand);
        UpdateHandCardsCount();
    }

    /// <summary>
    /// sortInHand is a zero-based index into the hand; an index outside it throws from the List
    /// indexer. The card is appended to the end of the deck.
    /// </summary>
    public void MoveHandCardToDeck(int sortInHand)
    {
        var card = PlayerCards.hand[sortInHand];
        PlayerCards.hand.RemoveAt(sortInHand);
        PlayerCards.deck.Add(card);

        UpdateHandCardsCount();
    }

    /// <summary>
    /// Counts a full redraw in the round before emptying the hand;
    /// HasAnyCardCanUseInPlayerActionOrDrawCard uses this count in its action threshold. The deck
    /// is extended before the hand is cleared, because clearing first would lose the cards.
    /// </summary>
    public void MoveAllHandCardsToDeck()
    {
        var currentRound = _round;
        currentRound.redrawHandCardsCount++;
        Round = currentRound;

        PlayerCards.deck.AddRange(PlayerCards.hand);
        PlayerCards.hand.Clear();
        UpdateHandCardsCount();
    }

    /// <summary>
    /// Adds to both the per-round and the whole-battle counter in a single round update, so the
    /// listener fires once.
    /// </summary>
    public void IncreaseCardUsedCount(int count = 1)
    {
        var currentRound = _round;
        currentRound.cardUsedInRround += count;
        currentRound.cardUsedTotal += count;
        Round = currentRound;
    }

    /// <summary>
    /// Mirrors the hand size into Round so the round listener learns of it; each method in this
    /// class that changes the hand calls it.
    /// </summary>
    public void UpdateHandCardsCount()
    {
        var currentRound = _round;
        currentRound.handCardsCount = PlayerCards.hand.Count;
        Round = currentRound;
    }

    /// <summary>
    /// Finds the first battleground card with this instance id and removes it. When none matches,
    /// Remove receives null, which matches no card, so no card is removed.
    /// </summary>
    public void RemoveMonsterFromBattleground(int monsterCardInstanceId)
    {
        NewMonsterCard removedCard = null;
        foreach (var monsterCard in MonsterCards.battleground)
        {
            if (monsterCard.InstanceId == monsterCardInstanceId)
            {
                removedCard = monsterCard;
                break;
            }
        }

        MonsterCards.battleground.Remove(removedCard);
    }

    /// <summary>
    /// Linear search over the battleground only, so monsters in later enemy groups are not found;
    /// returns null when no card matches.
    /// </summary>
    public NewMonsterCard GetMonsterCard(int monsterCardInstanceId)
    {
        foreach (var monsterCard in MonsterCards.battleground)
        {
            if (monsterCard.InstanceId == monsterCardInstanceId)
            {
                return monsterCard;
            }
        }

        return null;
    }

    /// <summary>
    /// Steps forward from the position currently in action with MonsterPositonUtil.NextPosition,
    /// skips empty positions, and stores where it stopped in Round. When NextPosition returns None,
    /// it stores None and returns null; ProceedNextStage reads that None to end the enemies' turn,
    /// and PrepareNewRound sets None again for the next round.
    /// </summary>
    public NewMonsterCard GetNextMonsterToAction()
    {
        var nextPosition = MonsterPositonUtil.NextPosition(Round.monserPositionInAction);
        NewMonsterCard monsterCard = null;
        while (nextPosition != MonsterPosition.None)
        {
            monsterCard = GetMonsterCardInPosition(nextPosition);
            if (monsterCard != null)
            {
                break;
            }
            else
            {
                nextPosition = MonsterPositonUtil.NextPosition(nextPosition);
            }
        }

        var currentRound = Round;
        currentRound.monserPositionInAction = nextPosition;
        Round = currentRound;
        return monsterCard;
    }

    /// <summary>
    /// Looks up the monster at the stored position; a position of None gives null.
    /// </summary>
    public NewMonsterCard GetCurrentMonsterInAction()
    {
        return GetMonsterCardInPosition(Round.monserPositionInAction);
    }

    /// <summary>
    /// Collects the occupied positions and lets MonsterPositonUtil.GetFirstPosition choose among
    /// them.
    /// </summary>
    public MonsterPosition GetFirstMonsterPosition()
    {
        List<MonsterPosition> monsters = new List<MonsterPosition>();
        foreach (var monsterCard in MonsterCards.battleground)
        {
            monsters.Add(monsterCard.position);
        }

        return MonsterPositonUtil.GetFirstPosition(monsters);
    }

    /// <summary>
    /// Same collection as GetFirstMonsterPosition, passed to GetLastPosition instead.
    /// </summary>
    public MonsterPosition GetLastMonsterPosition()
    {
        List<MonsterPosition> monsters = new List<MonsterPosition>();
        foreach (var monsterCard in MonsterCards.battleground)
        {
            monsters.Add(monsterCard.position);
        }

        return MonsterPositonUtil.GetLastPosition(monsters);
    }

    /// <summary>
    /// Returns true as soon as one hand card is playable in defence (either defence-only or
    /// playable in both stages) and the player's check returns OK; an empty hand gives false.
    /// </summary>
    public bool HasAnyCardCanUseInDefencing()
    {
        foreach (PlayerCard card in PlayerCards.hand)
        {
            if ((card.Properties.playStage == PlayerCardPlayStage.PlayerDefencing ||
                 card.Properties.playStage == PlayerCardPlayStage.PlayerInActionAndDefencing) &&
                BattlePalyer.CheckIfCardCanUse(card) == CardUseCheckResult.OK)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true when an action-stage card is playable. If none is, the result depends on
    /// whether BattlePalyer.State.action covers a draw or a full redraw.
    /// </summary>
    public bool HasAnyCardCanUseInPlayerActionOrDrawCard()
    {
        foreach (PlayerCard card in PlayerCards.hand)
        {
            if ((card.Properties.playStage == PlayerCardPlayStage.PlayerInAction ||
                 card.Properties.playStage == PlayerCardPlayStage.PlayerInActionAndDefencing) &&
                BattlePalyer.CheckIfCardCanUse(card) == CardUseCheckResult.OK)
            {
                return true;
            }
        }

        if (Round.IsDrawCardWillReDrawAll())
        {
            //全部重抽时只要能抽满5张牌组成新的手牌就可以选牌
            int needcount = Round.redrawHandCardsCount + 2;
            if (BattlePalyer.State.action >= needcount)
                return true;
        }
        else
        {
            //抽牌时只要手牌可以放下5张牌就可以抽卡，因为抽卡放在选卡之前，会出现刚抽完牌，又打光，又重抽的情况
            if (BattlePalyer.State.action >= 5)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// None returns null at once; otherwise the first battleground card at that position is
    /// returned, or null if the position is empty.
    /// </summary>
    public NewMonsterCard GetMonsterCardInPosition(MonsterPosition position)
    {
        if (position == MonsterPosition.None)
        {
            return null;
        }

        foreach (var monsterCard in MonsterCards.battleground)
        {
            if (monsterCard.position == position)
            {
                return monsterCard;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as GetMonsterCard: the first battleground card with the id, or null.
    /// </summary>
    public NewMonsterCard GetMonsterCardByInstanceId(int monsterCardInstanceId)
    {
        foreach (var monsterCard in MonsterCards.battleground)
        {
            if (monsterCard.InstanceId == monsterCardInstanceId)
            {
                return monsterCard;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds the candidate list from the target count and drops nulls. For short-range cards it
    /// also drops each monster whose distance is above zero and raises a LimitEffectEnable event
    /// for it. An id of 0 means no monster was picked: a single-target card then targets the acting
    /// monster only during defence and gets an empty list otherwise.
    /// </summary>
    public List<NewMonsterCard> GetTargetMonsterCards(PlayerCardUsePayload attackPayload, int monsterCardInstanceId,
        bool inDefence)
    {
        //拿到所有受影响的怪，剔除距离<0的怪
        List<NewMonsterCard> monsterOnTargeted = new List<NewMonsterCard>();
        if (attackPayload.targetCount == PlayerCardTargetCount.Single)
        {
            // A nonzero id that is not on the battleground adds null, which the filter below
            // drops.
            if (monsterCardInstanceId != 0)
            {
                monsterOnTargeted.Add(GetMonsterCardByInstanceId(monsterCardInstanceId));
            }
            else if (inDefence)
            {
                var monsterCard = GetCurrentMonsterInAction();
                monsterOnTargeted.Add(monsterCard);
            }
        }

        if (attackPayload.targetCount == PlayerCardTargetCount.All)
        {
            monsterOnTargeted.AddRange(MonsterCards.battleground);
        }

        // Neighbor targets the picked monster together with the occupied positions beside it in
        // the same row, because GetNeighborMonsterCards includes the centre position.
        if (attackPayload.targetCount == PlayerCardTargetCount.Neighbor && monsterCardInstanceId != 0)
        {
            var monsterCard = GetMonsterCardByInstanceId(monsterCardInstanceId);
            monsterOnTargeted.AddRange(GetNeighborMonsterCards(monsterCard.position));
        }

        List<NewMonsterCard> attactableMonsters = new List<NewMonsterCard>();
        foreach (var monsterCard in monsterOnTargeted)
        {
            // Nulls come from an unmatched id or from no monster being in action.
            if (monsterCard == null)
            {
                continue;
            }

            if (attackPayload.hitRangeType == PlayerCardHitRangeType.Short)
            {
                // Each excluded monster raises its own LimitEffectEnable event, carrying its
                // instance id and BuffType.Distance, before it is skipped.
                if (monsterCard.Properties.distance > 0)
                {
                    LimitEffectEvent limitEffectEvent =
                        new LimitEffectEvent(monsterCard.GetMonsterCardInstanceId(), BuffType.Distance, 1);
                    Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.LimitEffectEnable.ToString(), null,
                        limitEffectEvent);
                    continue;
                }
            }

            attactableMonsters.Add(monsterCard);
        }

        return attactableMonsters;
    }

    /// <summary>
    /// The lookup tables match two rows of three positions, Pos1 to Pos3 over Pos4 to Pos6. The
    /// method returns the occupied positions directly beside, above or below the given one, never
    /// the position itself; for example, Pos5 checks Pos2, Pos4 and Pos6. None yields an empty
    /// list.
    /// </summary>
    public List<NewMonsterCard> GetSurroundMonsterCards(MonsterPosition monsterPosition)
    {
        List<NewMonsterCard> surroundMonsters = new List<NewMonsterCard>();
        List<NewMonsterCard> result = new List<NewMonsterCard>();
        switch (monsterPosition)
        {
            case MonsterPosition.Pos1:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos2));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos4));
                break;
            case MonsterPosition.Pos2:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos1));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos3));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos5));
                break;
            case MonsterPosition.Pos3:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos2));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos6));
                break;
            case MonsterPosition.Pos4:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos1));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos5));
                break;
            case MonsterPosition.Pos5:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos2));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos4));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos6));
                break;
            case MonsterPosition.Pos6:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos3));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos5));
                break;
        }

        foreach (var monsterCard in surroundMonsters)
        {
            if (monsterCard != null)
            {
                result.Add(monsterCard);
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike GetSurroundMonsterCards, only the same row is used and the given position is
    /// included: Pos2 yields Pos1, Pos2 and Pos3, while Pos4 yields only Pos4 and Pos5. Empty
    /// positions are dropped.
    /// </summary>
    public List<NewMonsterCard> GetNeighborMonsterCards(MonsterPosition monsterPosition)
    {
        List<NewMonsterCard> surroundMonsters = new List<NewMonsterCard>();
        List<NewMonsterCard> result = new List<NewMonsterCard>();
        switch (monsterPosition)
        {
            case MonsterPosition.Pos1:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos1));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos2));
                break;
            case MonsterPosition.Pos2:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos1));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos2));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos3));
                break;
            case MonsterPosition.Pos3:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos2));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos3));
                break;
            case MonsterPosition.Pos4:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos4));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos5));
                break;
            case MonsterPosition.Pos5:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos4));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos5));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos6));
                break;
            case MonsterPosition.Pos6:
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos5));
                surroundMonsters.Add(GetMonsterCardInPosition(MonsterPosition.Pos6));
                break;
        }

        foreach (var monsterCard in surroundMonsters)
        {
            if (monsterCard != null)
            {
                result.Add(monsterCard);
            }
        }

        return result;
    }

    /// <summary>
    /// Each of these flag setters makes a single round update, so the round listener fires once per
    /// call.
    /// </summary>
    public void SetMonsterInFeatureEffect(bool inFeatureEffect)
    {
        var round = Round;
        round.monsterInFeatureEffect = inFeatureEffect;
        Round = round;
    }

    public void SetMonsterInDoubleHitAttack(bool inDoubleHitAttack)
    {
        var round = Round;
        round.monsterInDoubleHitAttack = inDoubleHitAttack;
        Round = round;
    }

    /// <summary>
    /// ProceedNextStage clears this flag itself in EnemyAttackSettling; while it is true, that
    /// stage returns to EnemyFeatureEffecting.
    /// </summary>
    public void SetMonsterInSpecialAttack(bool isInSpecialAttack)
    {
        var round = Round;
        round.monsterInSpecialAttack = isInSpecialAttack;
        Round = round;
    }

    /// <summary>
    /// NextRound builds the next round from the current one. The acting position is reset to None
    /// so GetNextMonsterToAction starts over, and the result is assigned once so the listener sees
    /// a single change.
    /// </summary>
    public void PrepareNewRound()
    {
        var round = Round.NextRound();
        round.monserPositionInAction = MonsterPosition.None;
        Round = round;
    }

    /// <summary>
    /// Round is assigned before the group is read, so the index used below is the incremented one:
    /// an index of 1 becomes 2 and loads allEnemies[1], the second group.
    /// </summary>
    public void PrepareNewBattle()
    {
        var round = Round.NextRound();
        round.currentSubBattleIndex++;
        Round = round;
        // The new battleground is a group from allEnemies, whose cards LoadBattle already wired to
        // the accessor.
        _monsterCards.battleground = _monsterCards.allEnemies[Round.currentSubBattleIndex - 1]; //数组从0开始，子战斗的Index从1开始
    }

    /// <summary>
    /// Compares every position from MonsterPositonUtil.GetAllPositons with the occupied ones and
    /// lets RandomUtil.RandomRange pick count of the empty positions.
    /// </summary>
    public List<MonsterPosition> RandomGetEmptyMonserPosition(int count)
    {
        List<MonsterPosition> existMonsterPositions = new List<MonsterPosition>();
        List<MonsterPosition> emptyPositions = new List<MonsterPosition>();
        List<MonsterPosition> allPositions = MonsterPositonUtil.GetAllPositons();

        foreach (NewMonsterCard monsterCard in MonsterCards.battleground)
        {
            existMonsterPositions.Add(monsterCard.position);
        }

        foreach (MonsterPosition position in allPositions)
        {
            if (!existMonsterPositions.Contains(position))
            {
                emptyPositions.Add(position);
            }
        }

        return RandomUtil.RandomRange<MonsterPosition>(emptyPositions, count);
    }

    /// <summary>
    /// Matches on the card definition id in Properties.id, not on the per-instance InstanceId, so
    /// several monsters may qualify; one of them is picked at random with equal chance, or null is
    /// returned when none is present.
    /// </summary>
    public NewMonsterCard RandomGetMonsterCardWithIdInBattleground(int monsterCardId)
    {
        List<NewMonsterCard> resultList = new List<NewMonsterCard>();
        foreach (var card in MonsterCards.battleground)
        {
            if (card.Properties.id == monsterCardId)
            {
                resultList.Add(card);
            }
        }

        if (resultList.Count == 0)
        {
            return null;
        }

        var randomIndex = UnityEngine.Random.Range(0, resultList.Count);
        return resultList[randomIndex];
    }


    /// <summary>
    /// Creates monsters of one card id on random empty positions and wires them to the shared
    /// accessor, but does not put them on the battleground; AddMonstersToBattleground does that.
    /// Positions are chosen from the current battleground only, so add one batch before creating
    /// another.
    /// </summary>
    public List<NewMonsterCard> CreateMonserInRandomPosition(int monsterCardId, int count)
    {
        List<MonsterPosition> randomPositons = RandomGetEmptyMonserPosition(count);
        var monsterBattleProperties = new List<MonsterBattleProperties>();
        foreach (MonsterPosition randomPositon in randomPositons)
        {
            monsterBattleProperties.Add(new MonsterBattleProperties
            {
                cardId = monsterCardId,
                position = randomPositon
            });
        }

        var cards = sceneBattleLoader.CreateMonsterCards(monsterBattleProperties);
        foreach (NewMonsterCard monsterCard in cards)
        {
            monsterCard.SetMonsterCardAccessor(MonsterAccessor);
        }

        return cards;
    }

    /// <summary>
    /// Uses the given position without checking whether it is occupied; as in the random variant,
    /// the card is wired to the accessor but not added to the battleground.
    /// </summary>
    public NewMonsterCard CreateMonserInPosition(int monsterCardId, MonsterPosition position)
    {
        var monsterBattleProperties = new MonsterBattleProperties
        {
            cardId = monsterCardId,
            position = position
        };

        var card = sceneBattleLoader.CreateMonsterCard(monsterBattleProperties);
        card.SetMonsterCardAccessor(MonsterAccessor);
        return card;
    }

    /// <summary>
    /// Appends the cards without checking positions or duplicates and without raising the
    /// accessor's new-monster event.
    /// </summary>
    public void AddMonstersToBattleground(List<NewMonsterCard> monsterCards)
    {
        MonsterCards.battleground.AddRange(monsterCards);
    }

    /// <summary>
    /// Only these three counters from the argument are added to the stored play data.
    /// </summary>
    public void AddBattlePlayData(BattlePlayData battlePlayData)
    {
        _battlePlayData.cardUsedCount += battlePlayData.cardUsedCount;

        _battlePlayData.monsterDefeatCount += battlePlayData.monsterDefeatCount;
        _battlePlayData.damageInflictTotal += battlePlayData.damageInflictTotal;
    }
}
