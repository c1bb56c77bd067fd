/*
 * Tests of the battle logic alone: each loads a battle through LoadBattle, which builds no views,
 * then steps the state machine by calling ProceedNextStage directly and records every stage it
 * enters. Further tests add monsters to chosen slots to check action order and targeting, move
 * cards between deck and hand, and read level data from the game assets.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Stage = SceneBattle.BattleStage;

/// <summary>The battle's state machine, waves, turn order, targets and draws.</summary>
public class SceneBattleTests : GameSession
{
    /// <summary>
    /// Keeps only the stage entered by each transition, in order, so a whole sequence can be
    /// compared at once.
    /// </summary>
    private static List<Stage> Record(SceneBattle battle)
    {
        List<Stage> stages = new List<Stage>();
        battle.SetStateChangeListener((from, to) => stages.Add(to));
        return stages;
    }

    [Fact]
    public void RoundGoesThroughItsStagesInOrder()
    {
        Start();
        SceneBattle battle = LoadBattle("1", 1);
        List<Stage> stages = Record(battle);

        // Six steps from load: enemies enter, effects fire, cards are drawn, the player acts, the
        // action settles, and without breakRound settling returns to the player.
        for (int i = 0; i < 6; i++)
        {
            battle.ProceedNextStage();
        }
        // With breakRound, settling passes to the enemy turn; the only monster in battle 1-1
        // stands on Pos2.
        battle.ProceedNextStage(breakRound: true);
        Assert.Equal(MonsterPosition.Pos2, battle.GetNextMonsterToAction().position);
        battle.ProceedNextStage();
        battle.ProceedNextStage();
        battle.ProceedNextStage();
        // Here breakRound leaves the enemy turn for round settling, then a new round starts;
        // PrepareNewRound raises the round to 2 and clears the acting slot.
        battle.ProceedNextStage(breakRound: true);
        battle.ProceedNextStage();
        battle.PrepareNewRound();
        battle.ProceedNextStage();

        Assert.Equal(new[]
        {
            Stage.EnemyEntering, Stage.EffectsFiring, Stage.HandCardsDrawing, Stage.PlayerInAction,
            Stage.PlayerActionSettling, Stage.PlayerInAction, Stage.EnemyFeatureEffecting, Stage.EnemyAttacking,
            Stage.PlayerDefencing, Stage.EnemyAttackSettling, Stage.RoundSettling, Stage.NewRoundIniting, Stage.PlayerInAction,
        }, stages);
        Assert.Equal(2, battle.Round.round);
        Assert.Equal(MonsterPosition.None, battle.Round.monserPositionInAction);
    }

    [Fact]
    public void SpecialAttackCanSkipDefenceAndReturnsToTheSameMonster()
    {
        Start();
        SceneBattle battle = LoadBattle("1", 1);
        for (int i = 0; i < 4; i++)
        {
            battle.ProceedNextStage();
        }
        // Four steps plus breakRound bring the battle to the enemy feature stage before recording
        // starts.
        battle.ProceedNextStage(breakRound: true);
        List<Stage> stages = Record(battle);

        // With true as the second argument, the next stage is the special attack instead of the
        // normal one.
        battle.ProceedNextStage(false, true);
        battle.SetMonsterInSpecialAttack(true);
        // With the special-attack flag set, the next step goes straight to settling, skipping
        // defence, then back to the feature stage for the same monster.
        battle.ProceedNextStage(breakRound: true);
        battle.ProceedNextStage();
        battle.ProceedNextStage(false, true);
        // This time the special attack leads to defence, and by the end the flag is clear.
        battle.ProceedNextStage();

        Assert.Equal(new[] { Stage.EnemySpecialAttacking, Stage.EnemyAttackSettling, Stage.EnemyFeatureEffecting, Stage.EnemySpecialAttacking, Stage.PlayerDefencing }, stages);
        Assert.False(battle.Round.monsterInSpecialAttack);
    }

    [Fact]
    public void ClearingTheFieldBringsTheNextWaveThenEndsTheBattle()
    {
        Start();
        SceneBattle battle = LoadBattle("1", 2);
        Assert.Equal(2, battle.MonsterCards.allEnemies.Count);
        for (int i = 0; i < 4; i++)
        {
            battle.ProceedNextStage();
        }
        List<Stage> stages = Record(battle);

        // Iterating over a copy is required, because removing from the list being enumerated would
        // throw.
        foreach (NewMonsterCard monster in new List<NewMonsterCard>(battle.MonsterCards.battleground))
        {
            battle.RemoveMonsterFromBattleground(monster.InstanceId);
        }
        // With the field empty while waves remain, settling leads to the next wave's setup, and
        // PrepareNewBattle puts the Wolf on the field.
        battle.ProceedNextStage();
        battle.ProceedNextStage();
        battle.PrepareNewBattle();
        Assert.Equal("Wolf", battle.MonsterCards.battleground[0].Properties.imageName);
        battle.ProceedNextStage();
        battle.ProceedNextStage();
        // Emptying the field again with no waves left makes settling end the battle.
        battle.RemoveMonsterFromBattleground(battle.MonsterCards.battleground[0].InstanceId);
        battle.ProceedNextStage();
        battle.ProceedNextStage();

        Assert.Equal(new[] { Stage.PlayerActionSettling, Stage.NextBattleIniting, Stage.NewRoundIniting, Stage.PlayerInAction, Stage.PlayerActionSettling, Stage.BattleEndSettling }, stages);
    }

    [Fact]
    public void MonstersActInSlotOrderSkippingEmptySlots()
    {
        Start();
        SceneBattle battle = LoadBattle("1", 1);
        Assert.Equal(MonsterPosition.Pos2, battle.GetFirstMonsterPosition());
        // Monsters added on Pos5 and Pos1 around the loaded one on Pos2 should act in slot order
        // 1, 2, 5; after the last, the next call returns null and resets the acting slot to None.
        AddMonster(battle, 1, MonsterPosition.Pos5);
        AddMonster(battle, 1, MonsterPosition.Pos1);

        Assert.Equal(MonsterPosition.Pos1, battle.GetFirstMonsterPosition());
        Assert.Equal(MonsterPosition.Pos5, battle.GetLastMonsterPosition());
        Assert.Equal(MonsterPosition.Pos1, battle.GetNextMonsterToAction().position);
        Assert.Equal(MonsterPosition.Pos2, battle.GetNextMonsterToAction().position);
        Assert.Equal(MonsterPosition.Pos5, battle.GetNextMonsterToAction().position);
        Assert.Null(battle.GetNextMonsterToAction());
        Assert.Equal(MonsterPosition.None, battle.Round.monserPositionInAction);
    }

    [Fact]
    public void CardsHitTheirCountOfTargetsWithinReach()
    {
        Start();
        SceneBattle battle = LoadBattle("1", 1);
        NewMonsterCard middle = battle.MonsterCards.battleground[0];
        // The middle monster is the one loaded on Pos2; card 2 goes on Pos3 and card 1 on Pos5.
        NewMonsterCard archer = AddMonster(battle, 2, MonsterPosition.Pos3);
        NewMonsterCard below = AddMonster(battle, 1, MonsterPosition.Pos5);
        List<EventArgs> limits = Listen(BattleEvent.LimitEffectEnable);

        Assert.Equal(new[] { middle }, battle.GetTargetMonsterCards(new PlayerCardUsePayload { targetCount = PlayerCardTargetCount.Single }, middle.InstanceId, false));
        // A card aimed at all monsters hits middle and below, but not the archer on Pos3.
        Assert.Equal(new[] { middle, below }, battle.GetTargetMonsterCards(new PlayerCardUsePayload { targetCount = PlayerCardTargetCount.All }, 0, false));
        // A remote neighbor card aimed at middle adds the archer, and this raises exactly one
        // limit-effect event, carrying the archer's id.
        Assert.Equal(new[] { middle, archer }, battle.GetTargetMonsterCards(new PlayerCardUsePayload { targetCount = PlayerCardTargetCount.Neighbor, hitRangeType = PlayerCardHitRangeType.Remote }, middle.InstanceId, false));
        Assert.Equal(archer.InstanceId, ((LimitEffectEvent)Assert.Single(limits)).monsterCardInstanceId);
        // A single-target card with id 0 and the last argument false finds no target.
        Assert.Empty(battle.GetTargetMonsterCards(new PlayerCardUsePayload { targetCount = PlayerCardTargetCount.Single }, 0, false));
        battle.GetNextMonsterToAction();
        // After the middle monster becomes the acting one, a single-target card with id 0 and the
        // last argument true hits it.
        Assert.Equal(new[] { middle }, battle.GetTargetMonsterCards(new PlayerCardUsePayload { targetCount = PlayerCardTargetCount.Single }, 0, true));
    }

    [Fact]
    public void HandHoldsFiveAndTheFirstDrawRedrawsItAll()
    {
        Start();
        SceneBattle battle = LoadBattle("1", 1);
        int deck = battle.PlayerCards.deck.Count;

        battle.DrawCardsToHand(5);
        // The hand stops at five, so the extra draw takes nothing and the deck shrinks by only
        // five.
        battle.DrawCardsToHand(1);
        Assert.Equal(5, battle.PlayerCards.hand.Count);
        Assert.Equal(deck - 5, battle.PlayerCards.deck.Count);
        Assert.True(battle.Round.IsDrawCardWillReDrawAll());

        // Putting the first hand back counts one redraw and restores the full deck; once a card
        // has been used, a draw no longer redraws the whole hand.
        battle.MoveAllHandCardsToDeck();
        Assert.Equal(1, battle.Round.redrawHandCardsCount);
        Assert.Equal(deck, battle.PlayerCards.deck.Count);
        battle.DrawCardsToHand(5);
        battle.IncreaseCardUsedCount();
        Assert.False(battle.Round.IsDrawCardWillReDrawAll());

        battle.MoveAllHandCardsToDeck();
        battle.DrawCardsToHand(3);
        // Drawing 3 and then 5 still stops at five in hand.
        battle.DrawCardsToHand(5);
        Assert.Equal(5, battle.PlayerCards.hand.Count);
        battle.MoveAllHandCardsToDeck();
        // With the deck cut to two cards, a draw of five yields two and empties the deck.
        battle.PlayerCards.deck.RemoveRange(2, battle.PlayerCards.deck.Count - 2);
        battle.DrawCardsToHand(5);
        Assert.Equal(2, battle.PlayerCards.hand.Count);
        Assert.Empty(battle.PlayerCards.deck);
    }

    [Fact]
    public void StagesOfALevelFollowItsSubBattleSortsAndPayAtTheLast()
    {
        Start();
        GameAssets assets = Game.gameAssetsAccessor.Value;

        Assert.Equal(6, assets.GetSubBattleProperties("1", 5)[0].battleSort);
        Assert.Equal(2, assets.GetSubBattleProperties("1", 2).Count);
        Assert.Equal(6, assets.GetSubBattleProperties("6-1", 1)[0].battleSort);
        // Assert.Throws requires exactly System.Exception, so a sub-battle index the level lacks
        // must throw that exact type, not a subclass.
        Assert.Throws<Exception>(() => assets.GetSubBattleProperties("5-1", 4));
        // Sub-battle 4 of level "1" pays nothing, while sub-battle 5 pays card group 6; sub-battle
        // 1 of 6-1 pays equipment 11.
        Assert.True(assets.GetBattleReward("1", 4).IsEmpty());
        Assert.Equal(new List<int> { 6 }, assets.GetBattleReward("1", 5).cardGroupRewards);
        Assert.Equal(new List<int> { 11 }, assets.GetBattleReward("6-1", 1).equipmentRewards);
    }
}
