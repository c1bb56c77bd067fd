/*
 * Drives a whole game session through scripted input and checks what the battle scene shows after
 * each step. Each test either enters a level through the map, optionally after rewriting the save,
 * or goes straight in with EnterBattle. It then sends text commands through Run, such as click,
 * drag, swipe, down, up, key and wait, and reads the result back through helpers for objects,
 * texts, sprites, the hand, life and action. Some tests also call into the live Battle objects
 * directly to add buffs or enhancements, so UI steps and model calls share one battle. The wait
 * commands come before checks on results that appear only once a transition has played.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A battle: entering it, the player's action, the enemy turn and defence, info, pause and help.</summary>
public class BattleTests : GameSession
{
    [Fact]
    public void FirstBattleShowsTheGuideThenTheIntroThenDealsTheMonstersAndTheHand()
    {
        // Nothing marks the first level as done before Go1-1 is clicked, so entering it is
        // expected to open the novice guide on its first page.
        Start();
        OpenMap();
        Run("click Go1-1");
        Assert.NotNull(Find("NoviceGuideUI(Clone)/Image1"));

        // Swiping left moves the guide forward and swiping right moves it back, so two lefts from
        // Image1 reach Image3 and one right returns to Image2.
        Run("swipe left", "swipe left");
        Assert.NotNull(Find("NoviceGuideUI(Clone)/Image3"));
        Run("swipe right");
        Assert.NotNull(Find("NoviceGuideUI(Clone)/Image2"));
        // Leaving the guide with YesButton starts the level intro, and the guide is expected to be
        // gone once the intro has played.
        Run("swipe left", "swipe left", "click YesButton");
        Assert.NotNull(Find("LevelCutToCombatUI(Clone)"));
        Run("wait 8");

        Assert.Null(Find("NoviceGuideUI(Clone)"));
        // These are the opening values the other battle tests start from: the goblin at Pos2 has 6
        // life, the hand holds 5 cards and the player has 20 life.
        Assert.Equal(6, MonsterLife("Pos2"));
        Assert.Equal(5, HandTitles().Count);
        Assert.Equal(20, PlayerLife);
        // The draw button starts on its Reset sprite, which
        // DrawButtonRedrawsTheHandFirstThenDrawsOneCard later expects to change after the first
        // redraw.
        Assert.Equal("Reset", Sprite("GetCardButton"));
        Assert.True(Game.gamePropertiesAccessor.Value.systemSettings.openNoviceGuideUI);
    }

    [Fact]
    public void CardsArePlayedOnMonstersThroughTheArrowOrDiscarded()
    {
        EnterBattle("1", 1);

        // A successful play takes the goblin from 6 to 4 life, removes the card from the hand and
        // leaves 15 action.
        Run("drag " + HandCard("拳击") + " Pos2");
        Assert.Equal(4, MonsterLife("Pos2"));
        Assert.Equal(15, PlayerAction);
        Assert.Equal(4, HandTitles().Count);

        // This card is rejected when aimed at a monster outside the defence phase: a tip appears
        // and the hand keeps its 4 cards.
        Run("drag " + HandCard("闪身") + " Pos2");
        Assert.Equal("这张牌只能在防御阶段使用。", Text("tipsText"));
        Assert.Equal(4, HandTitles().Count);

        // Dropping the same card on Discard removes it from the hand, and the monster's life stays
        // at 4.
        Run("drag " + HandCard("闪身") + " Discard");
        Assert.DoesNotContain("闪身", HandTitles());
        Assert.Equal(3, HandTitles().Count);
        Assert.Equal(4, MonsterLife("Pos2"));

        // Pressing a card enlarges it to 1.5 times its size, and releasing it returns it to normal
        // scale; the third argument compares to 3 decimal places.
        Run("down " + HandCard("反击"));
        Assert.Equal(1.5f, Find(HandCard("反击")).transform.localScale.x, 3);
        Run("up " + HandCard("反击"));
        Assert.Equal(1f, Find(HandCard("反击")).transform.localScale.x, 3);
    }

    [Fact]
    public void AMonsterCardShowsEachLossFromItsLifeAtTheTimeAndAllItsBuffs()
    {
        EnterBattle("1", 1);
        // The first battleground monster and the card at Pos2 are the same goblin, so direct model
        // calls on one show up on the other.
        NewMonsterCard goblin = Battle.MonsterCards.battleground[0];
        Transform card = MonsterCard("Pos2");

        Run("drag " + HandCard("拳击") + " Pos2");
        // Trace: the first hit takes 6 to 4, the LifeRecover enhancement of 2 brings it back to 6,
        // and the second card takes 6 to 2. The overlay shows -4, the loss from that hit alone and
        // not the total loss since the start.
        goblin.ApplyAttributeEnhance(MonsterFeatureAttribute.LifeRecover, 2);
        goblin.RecoveLife();
        Run("drag " + HandCard("突进") + " Pos2");
        Assert.Equal(2, MonsterLife("Pos2"));
        Assert.Equal("-4", card.Find("HitEffect/Over/OverText").GetComponent<Text>().text);

        // The card's object is switched off before the buffs are added. The buff rows are still
        // expected to update, which is why ActiveChildren reads each child's own flag.
        card.gameObject.SetActive(false);
        goblin.ApplyAttributeEnhance(MonsterFeatureAttribute.Distance, 1);
        // The Distance enhancement and five buffs are expected to fill 4 slots in the horizontal
        // row and 2 in the vertical row.
        goblin.AddBuffs(new List<Buff> { Sourced(new GiddyBuff(1)), Sourced(new DoubtingBuff(1)), Sourced(new PoisonBuff(1)), Sourced(new BleedingBuff(1)), Sourced(new BurningBuff(1, 1)) });
        Assert.Equal(4, ActiveChildren(card.Find("Card/HorBuff")));
        Assert.Equal(2, ActiveChildren(card.Find("Card/VerBuff")));
    }

    /// <summary>
    /// Counts direct children whose own active flag is set. It uses activeSelf and not
    /// activeInHierarchy, so the result stays meaningful while a parent, such as the deactivated
    /// card above, is switched off.
    /// </summary>
    private static int ActiveChildren(Transform parent)
    {
        int count = 0;
        foreach (Transform child in parent)
        {
            count += child.gameObject.activeSelf ? 1 : 0;
        }
        return count;
    }

    [Fact]
    public void TheExpertOfFightRewardMakesTheNextAttackDoubtItsTarget()
    {
        Start();
        // The save marks the first level as completed and adds attribute reward 8, so Go1-1 starts
        // without the guide and goes straight to the battle after the wait.
        SaveCompleted("1", 0);
        Save(g =>
        {
            g.playerProperties.gameProgress[0].ownedAttributeRewards.Add(8);
            return g;
        });
        OpenMap();
        Run("click Go1-1", "wait 8");
        NewMonsterCard goblin = Battle.MonsterCards.battleground[0];
        // The goblin is made giddy before the hit. With the reward, the same card leaves 3 life
        // instead of the 4 seen in CardsArePlayedOnMonstersThroughTheArrowOrDiscarded, and
        // Doubting is added next to Giddying.
        goblin.AddBuffs(new List<Buff> { Sourced(new GiddyBuff(1)) });
        Run("drag " + HandCard("拳击") + " Pos2");

        Assert.Equal(3, MonsterLife("Pos2"));
        Assert.Equal(new HashSet<BuffType> { BuffType.Giddying, BuffType.Doubting }, goblin.GetAllBuffTypes());
    }

    [Fact]
    public void QuittingMidBattleRecordsTheLevelAsFailed()
    {
        EnterBattle("1", 1);

        // Escape opens the pause menu, and quitting from it is expected to write a failed-mission
        // record for level 1-1 to the captured output.
        Run("key Escape", "click QuitButton");

        Assert.Contains("[TalkingData] TDGAMission.OnFailed(1-1, 强退游戏)", output.ToString());
    }

    [Fact]
    public void ShortRangeCardCannotReachAMonsterAtADistance()
    {
        EnterBattle("1", 2);

        // Entering with 2 puts a monster with 4 life at Pos1 that is out of this card's reach. The
        // play is refused with a range tip, and both life and hand stay the same.
        Run("drag " + HandCard("拳击") + " Pos1");

        Assert.Equal("目标距离太远，无法攻击。", Text("tipsText"));
        Assert.Equal(4, MonsterLife("Pos1"));
        Assert.Equal(5, HandTitles().Count);
    }

    [Fact]
    public void DrawButtonRedrawsTheHandFirstThenDrawsOneCard()
    {
        EnterBattle("1", 1);

        // The first press redraws the hand instead of adding a card, so the hand is still 5 and
        // action is 15.
        Run("click GetCardButton", "wait 2");
        Assert.Equal(15, PlayerAction);
        Assert.Equal(5, HandTitles().Count);
        // Discarding one card and pressing again draws a single card, which brings the hand back
        // to 5. Action drops by another 5 to 10, and the button's sprite is now DrawACard.
        Run("drag " + HandCard(HandTitles()[0]) + " Discard", "click GetCardButton", "wait 2");

        Assert.Equal(5, HandTitles().Count);
        Assert.Equal(10, PlayerAction);
        Assert.Equal("DrawACard", Sprite("GetCardButton"));
    }

    [Fact]
    public void EndingTheRoundLetsMonstersAttackAndADefenceCardBlocks()
    {
        EnterBattle("1", 1);

        // Ending the round lets the monster attack and stops in the PlayerDefencing stage until
        // the player answers.
        Run("click RoundOverButton", "wait 3");
        Assert.Equal(SceneBattle.BattleStage.PlayerDefencing, Battle.CurrentBattleStage);
        // Dropping the defence card on AttackTrigger blocks the whole hit, so life stays 20. The
        // next round then starts as round 2 with a refilled hand of 5 and 17 action.
        Run("drag " + HandCard("闪身") + " AttackTrigger", "wait 4");
        Assert.Equal(20, PlayerLife);
        Assert.Equal(2, Battle.Round.round);
        Assert.Equal(5, HandTitles().Count);
        Assert.Equal(17, PlayerAction);

        // This time the defence stage is passed with the second RoundOverButton click and no card,
        // so the goblin's attack lands: life goes from 20 to 18 and the round becomes 3.
        Run("click RoundOverButton", "wait 3", "click RoundOverButton", "wait 4");
        Assert.Equal(18, PlayerLife);
        Assert.Equal(3, Battle.Round.round);
    }

    [Fact]
    public void ClearingAWaveBringsTheNextOne()
    {
        EnterBattle("1", 2);

        // PlayUntil keeps playing until the battle moves to sub battle index 2. The wait then lets
        // the next wave arrive: a single monster at Pos2 with 5 life.
        PlayUntil(() => Battle.Round.currentSubBattleIndex == 2);
        Run("wait 4");

        Assert.Equal(5, MonsterLife("Pos2"));
        Assert.Single(Battle.MonsterCards.battleground);
    }

    [Fact]
    public void EquipmentAndAttributeRewardsTakeEffectAsTheBattleStarts()
    {
        Start();
        SaveCompleted("1", 0);
        Save(g =>
        {
            // The save replaces the first deck with a custom set of groups and equipment and adds
            // attribute reward 7. This entry into Go1-1 makes the goblin start at 5 life instead
            // of 6.
            g.playerProperties.decks[0] = new CareerDeck { careerId = 1, baseGroup = 10, giftGroup = 1, primaryHandGroup = 2, secondaryHandGroup = 3, decoration = 5, armor = 3 };
            g.playerProperties.gameProgress[0].ownedAttributeRewards.Add(7);
            return g;
        });
        OpenMap();
        Run("click Go1-1", "wait 8");

        Assert.Equal(5, MonsterLife("Pos2"));
        // show writes the scene's objects to the captured output. The three checks look for each
        // enhance slot together with the buff sprite it displays.
        Run("show");
        Assert.Contains("PlayerEnhanceBuff1 <b_MasterOfFight>", output.ToString());
        Assert.Contains("PlayerEnhanceBuff2 <b_ActionRecoverUp>", output.ToString());
        Assert.Contains("PlayerEnhanceBuff3 <b_Agile>", output.ToString());
        Assert.Equal("GuangYaoSZ", Sprite("AccessoriesImage"));
        // Holding an enhance slot adds a Message child that describes it, and releasing the slot
        // removes that child.
        Run("down PlayerEnhanceBuff1");
        Assert.NotNull(Find("PlayerEnhanceBuff1/Message"));
        Run("up PlayerEnhanceBuff1");
        Assert.Null(Find("PlayerEnhanceBuff1/Message"));
    }

    [Fact]
    public void MonstersUseTheirFeaturesInTheEnemyTurn()
    {
        EnterBattle("2-2", 1);
        int hand = HandTitles().Count;

        // In level 2-2 the monster uses a feature during its turn, so the defence stage opens with
        // monsterInSpecialAttack set.
        Run("click RoundOverButton", "wait 3");
        Assert.Equal(SceneBattle.BattleStage.PlayerDefencing, Battle.CurrentBattleStage);
        Assert.True(Battle.Round.monsterInSpecialAttack);
        // Passing the defence stage without a card costs one card from the hand and takes life
        // from 20 to 18.
        Run("click RoundOverButton", "wait 3");

        Assert.Equal(hand - 1, HandTitles().Count);
        Assert.Equal(18, PlayerLife);
    }

    [Fact]
    public void HoldingAMonstersFeatureShowsItsDescription()
    {
        EnterBattle("1", 2);

        // Holding the monster's trait icon opens a Feature panel with its description, and
        // releasing it destroys the panel.
        Run("down MonsterTrait");
        Assert.Equal("远程防御：距离越远防御越高。", Text("MonsterCard(Clone)/Feature/MessageText"));
        Run("up MonsterTrait");
        Assert.Null(Find("MonsterCard(Clone)/Feature"));
    }

    [Fact]
    public void PauseShowsHelpPagesAndReturnsOrLeavesForTheHub()
    {
        EnterBattle("1", 2);

        // The help pages go forward with swipe left, and a swipe past HelpPage2 closes help. A
        // second opening is closed by clicking HelpObj itself.
        Run("click PauseButton", "click HelpButton");
        Assert.NotNull(Find("HelpPage1"));
        Run("swipe left");
        Assert.NotNull(Find("HelpPage2"));
        Run("swipe left");
        Assert.Null(Find("HelpObj"));
        Run("click HelpButton", "click HelpObj");
        Assert.Null(Find("HelpObj"));
        // ReturnButton closes the pause menu and returns to the running battle, so RoundOverButton
        // can be found again.
        Run("click ReturnButton");
        Assert.Null(Find("PauseUI"));
        Assert.NotNull(Find("RoundOverButton"));

        // Returning to the hub mid-battle keeps subBattleIndex at 1. Giving up on Go1-2 puts it
        // back to 0.
        Run("click PauseButton", "click ReturnMainUIButton");
        Assert.NotNull(Find("GamingUI(Clone)"));
        Assert.Equal(1, Progress.completeBattle.subBattleIndex);

        Run("click GamingButton", "click Go1-2", "wait 8", "click PauseButton", "click GiveUpButton");
        Assert.NotNull(Find("GamingUI(Clone)"));
        Assert.Equal(0, Progress.completeBattle.subBattleIndex);
    }
}
