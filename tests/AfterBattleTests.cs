using System.Collections.Generic;
using UnityEngine.StandIn;
using Xunit;

/// <summary>After a battle: the win and its rewards, defeat, the last levels, and progress kept.</summary>
public class AfterBattleTests : GameSession
{
    [Fact]
    public void WinningALevelGivesItsRewardsThenOpensTheNextLevelsAndIsKept()
    {
        EnterBattle("1", 5);
        // The save comes after EnterBattle and sets life to 10, so the later check that life rose
        // above 10 shows the win's effect.
        Save(g =>
        {
            g.playerProperties.careerState[0] = new CareerState { careerId = 1, life = 10 };
            return g;
        });

        FightToTheEnd();
        Run("wait 2");
        Assert.Equal("weapon-Dagger", Sprite("Reward1Image"));
        Assert.Equal("LuZhePF", Sprite("Reward2Image"));
        // GoButton stays hidden on the properties panel until a reward is picked.
        Run("click OKButton", "click YesButton");
        Assert.NotNull(Find("PropertiesRewardsUI(Clone)"));
        Assert.Null(Find("GoButton"));
        Run("click Rewards1");
        // Read before leaving so it can be matched against the saved reward's description after
        // the restart.
        string chosen = Text("Rewards1/Details/DetailsText");
        Run("click GoButton", "wait 2");

        Assert.NotNull(Find("Go2-1-1"));
        Assert.NotNull(Find("Go2-3-1"));
        Assert.Contains("[TalkingData] TDGAMission.OnBegin(1-5)", output.ToString());
        Assert.Contains("[TalkingData] TDGAMission.OnCompleted(1-5)", output.ToString());

        // Starting again reloads from the save, so what follows checks what was kept, not the live
        // session.
        Start();
        Assert.Equal("1", Progress.completeBattle.battleId);
        Assert.Equal(5, Progress.completeBattle.subBattleIndex);
        Assert.Contains(6, Progress.ownedCardGroups);
        Assert.Single(Progress.ownedAttributeRewards);
        Assert.Equal(chosen, Game.gameAssetsAccessor.Value.GetAttributeRewardProperties(Progress.ownedAttributeRewards[0]).description);
        // The deck's primary hand group is expected to be the won group 6.
        Assert.Equal(6, Game.gamePropertiesAccessor.Value.GetCareerDeck(1).primaryHandGroup);
        Assert.True(Game.gamePropertiesAccessor.Value.GetCareerState(1).life > 10);
        OpenMap();
        Assert.Equal("BoxOpen", Sprite("1/Box/BoxImage"));
        Assert.NotNull(Find("Go2-2-1"));
    }

    [Fact]
    public void RewardsAlreadyOwnedAreNotGivenAgain()
    {
        EnterBattle("1", 5);
        Save(g =>
        {
            // Group 6 and equipment 1 are already owned, so this win must add neither, and no
            // equipment panel opens.
            g.playerProperties.gameProgress[0].ownedCardGroups.Add(6);
            g.playerProperties.gameProgress[0].ownedEquipments.Add(1);
            return g;
        });

        FightToTheEnd();
        Run("wait 2");

        Assert.Null(Find("EquipmentRewardsUI(Clone)"));
        Assert.NotNull(Find("PropertiesRewardsUI(Clone)"));
        Run("click Rewards3", "click GoButton");
        // FindAll counts every copy, so a second 6 would fail Assert.Single.
        Assert.Single(Progress.ownedCardGroups.FindAll(id => id == 6));
        Assert.Single(Progress.ownedEquipments);
        Assert.Single(Progress.ownedAttributeRewards);
    }

    [Fact]
    public void LosingShowsTheRunsFiguresAndLeadsToTheHub()
    {
        EnterBattle("1", 1);
        Save(g =>
        {
            g.playerProperties.careerState[0] = new CareerState { careerId = 1, life = 3 };
            // The stored figures 4, 2 and 9 are expected on the game-over panel as 5, 2 and 12
            // once this battle's play is added.
            g.playerProperties.gameProgress[0] = WithPlayData(g.playerProperties.gameProgress[0], new BattlePlayData(4, 2, 9));
            return g;
        });
        // Leaving to the hub and entering again makes the battle start from the saved life and
        // play data.
        Run("click PauseButton", "click ReturnMainUIButton", "click GamingButton", "click Go1-1", "wait 8");

        Run("drag " + HandCard("连斩") + " Pos2");
        // Bounded at 6 rounds so a battle that never ends fails on the asserts instead of looping.
        for (int i = 0; i < 6 && Find("GameOverUI(Clone)") == null; i++)
        {
            Run("click RoundOverButton", "wait 3");
        }

        Assert.Equal("5", Text("CardNumText"));
        Assert.Equal("2", Text("EnemyNumText"));
        Assert.Equal("12", Text("AttackNumText"));
        Assert.Contains("[TalkingData] TDGAMission.OnFailed(1-1, 战斗失败)", output.ToString());
        Run("click GoOnButton");
        Assert.NotNull(Find("GamingUI(Clone)"));
        Assert.Equal("1", Progress.completeBattle.battleId);
        // A defeat resets the sub-battle index to 0.
        Assert.Equal(0, Progress.completeBattle.subBattleIndex);
    }

    [Fact]
    public void TheRewardPanelSwaysEachSlotOnceHoweverOftenItOpens()
    {
        Start();
        CombatUI.cardGroupRewards.Add(6);
        CombatUI.equipmentRewards.Add(1);
        // The panel is opened, closed and opened again with different reward lists. After one
        // frame, only one tween may be running on the first slot.
        QUISingleton.Instance.OpenPanel<EquipmentRewardsUI>(ePanelType.Popup);
        QUISingleton.Instance.ClosePopupPanel();
        CombatUI.equipmentRewards.Clear();
        QUISingleton.Instance.OpenPanel<EquipmentRewardsUI>(ePanelType.Popup);
        CombatUI.cardGroupRewards.Clear();
        Engine.Run(1);

        // DOTween.Kill returns how many tweens it killed on the target, so a second, stacked sway
        // would make this 2.
        Assert.Equal(1, DG.Tweening.DOTween.Kill(Find("Reward1").transform));
    }

    /// <summary>
    /// Changes the progress in place and returns it, so it fits inside a Save lambda.
    /// </summary>
    private static CareerGameProgress WithPlayData(CareerGameProgress progress, BattlePlayData data)
    {
        progress.battlePlayData = data;
        return progress;
    }

    [Fact]
    public void WinningTheFinalBattleLeadsToTheRunsEnd()
    {
        Start();
        // Life 99 lets the player survive the final battle until its end.
        SaveCompleted("5-1", 3, 1);
        Save(g =>
        {
            g.playerProperties.careerState[0] = new CareerState { careerId = 1, life = 99 };
            return g;
        });
        OpenMap();
        Run("click Go6-1-1", "wait 8");

        FightToTheEnd();
        Run("wait 2");
        Assert.Equal("FuHuaZY", Sprite("Reward1Image"));
        Run("click OKButton", "click NoButton");

        Assert.NotNull(Find("OrganicFarmRushUI(Clone)/Boss1Image"));
        Assert.Null(Find("Boss2Image"));
        Assert.Contains(11, Progress.ownedEquipments);
        // The passed final battle is recorded as "6-1".
        Assert.Equal("6-1", Progress.passBattles[0].battleId);
        Run("click GoOnButton");
        Assert.NotNull(Find("GamingUI(Clone)"));
    }
}
