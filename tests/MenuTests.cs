/*
 * Menu tests drive the title screen and its panels through host commands, change the save with
 * Save or SaveCompleted, and call Start again to check which choices survive a fresh start. The
 * map tests save a completed battle and path, then reopen the map and check which Go buttons and
 * box sprites it builds from that save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus: hub, settings, restart, career choice, equipment and the level map.</summary>
public class MenuTests : GameSession
{
    /// <summary>
    /// The test treats the first AudioSource on the audio singleton's object as the music channel
    /// whose mute flag it checks.
    /// </summary>
    private static AudioSource Music
    {
        get { return QAudioSingleton.Instance.gameObject.GetComponents<AudioSource>()[0]; }
    }

    [Fact]
    public void SettingsTakeEffectAtOnceAndAreKeptAcrossStarts()
    {
        Start();
        // Toggling music and effects changes the button sprite and mutes the music before the
        // settings are confirmed, so the change applies at once.
        Run("click PlayButton", "click SettingButton", "click MusicButton", "click EffectButton");
        Assert.Equal("close", Sprite("MusicButton"));
        Assert.True(Music.mute);
        Run("click BG/YesButton");
        Assert.Null(Find("SettingUI(Clone)"));
        Assert.NotNull(Find("GamingButton"));

        // The second Start reads the session's own prefs file, so music is still muted only if the
        // choice was written to the save.
        Start();
        Assert.True(Music.mute);
        Run("click PlayButton", "click SettingButton");
        Assert.Equal("close", Sprite("MusicButton"));
        Assert.Equal("close", Sprite("EffectButton"));
        // Toggling again unmutes immediately, without confirming.
        Run("click MusicButton");
        Assert.False(Music.mute);
    }

    [Fact]
    public void RestartAsksFirstThenClearsTheCareersProgress()
    {
        Start();
        SaveCompleted("2-1", 2, 1);
        Save(g =>
        {
            // A reward is added so the restart can be shown to empty the owned rewards.
            g.playerProperties.gameProgress[0].ownedAttributeRewards.Add(1);
            return g;
        });
        // Declining leaves the saved progress at battle 2-1.
        Run("click PlayButton", "click RestartButton", "click NOButton");
        Assert.Equal("2-1", Progress.completeBattle.battleId);

        Run("click RestartButton", "click YesButton");

        Assert.Null(Find("RestartButton"));
        // After the restart, a fresh start expects battle "1" at sub-battle 0, no rewards and a
        // path list holding only 1.
        Start();
        Assert.Equal("1", Progress.completeBattle.battleId);
        Assert.Equal(0, Progress.completeBattle.subBattleIndex);
        Assert.Empty(Progress.ownedAttributeRewards);
        Assert.Equal(new List<int> { 1 }, Progress.pathID);
    }

    [Fact]
    public void ContinueChoosesTheCareerFirstThenGoesToTheMap()
    {
        Start();
        Run("click PlayButton", "click GamingButton", "click WarriorButton");
        // With no completed battle, Continue opens career choice; after picking the warrior no Yes
        // button is shown there and the assassin image is tinted away from white.
        Assert.Null(Find("ChooseCareerUI(Clone)/YesButton"));
        Assert.NotEqual(Color.white, Find("ChooseAssassinImage").GetComponent<Image>().color);
        Run("click ReturnButton", "click GamingButton", "click AssassinButton", "click YesButton");
        Assert.NotNull(Find("EquipUI(Clone)"));

        // Once a battle is saved as completed, Continue skips career choice and opens the map
        // directly.
        SaveCompleted("1", 1);
        Run("click ExitButton", "click ReturnButton", "click GamingButton");
        Assert.NotNull(Find("ChoiceLevelUI(Clone)"));
    }

    [Fact]
    public void EquipmentChosenInASlotGoesIntoTheDeckAndIsSaved()
    {
        Start();
        Save(g =>
        {
            g.playerProperties.gameProgress[0].ownedEquipments.Add(1);
            return g;
        });
        Run("click PlayButton", "click GamingButton", "click YesButton", "click Talent");
        Assert.Equal("talent-SinisterStrike", Sprite("Option2/Icon"));
        // Choosing the second talent option puts its card first under EquipmentCardParent;
        // choosing the second armor then shows 22 as the life.
        Run("click Option2");
        Assert.Equal("潜行", Find("EquipmentCardParent").transform.GetChild(0).Find("Message/Title").GetComponent<Text>().text);
        Run("click ConfirmButton", "click Armor", "click Option2", "click ConfirmButton");
        Assert.Equal("22", Text("BloodText"));

        // After a fresh start the deck is expected to hold gift group 4 and armor 1, and the
        // equipment screen shows both choices again.
        Start();
        Assert.Equal(4, Game.gamePropertiesAccessor.Value.GetCareerDeck(1).giftGroup);
        Assert.Equal(1, Game.gamePropertiesAccessor.Value.GetCareerDeck(1).armor);
        Run("click PlayButton", "click GamingButton", "click YesButton");
        Assert.Equal("talent-SinisterStrike", Sprite("Talent"));
        Assert.Equal("LuZhePF", Sprite("Armor"));
        Run("click GoButton");
        Assert.NotNull(Find("ChoiceLevelUI(Clone)"));
    }

    [Fact]
    public void MapOpensTheNextLevelsAlongEachPath()
    {
        Start();
        // Completing 2-1 along path 1 opens 3-1 but not 3-2, and the 2-1 box shows open.
        SaveCompleted("2-1", 5, 1);
        OpenMap();
        Assert.Equal("BoxOpen", Sprite("2-1/Box/BoxImage"));
        Assert.NotNull(Find("Go3-1-1"));
        Assert.Null(Find("Go3-2-1"));

        SaveCompleted("4-2", 5, 3);
        // Returning and continuing rebuilds the map from the newly saved progress.
        Run("click ReturnButton", "click GamingButton");
        Assert.NotNull(Find("Go5-3-1"));
        Assert.NotNull(Find("Go5-4-1"));

        // Completing 5-4 along path 4 opens 6-2 only, while 4-2 earlier opened both 5-3 and 5-4.
        SaveCompleted("5-4", 3, 4);
        Run("click ReturnButton", "click GamingButton");
        Assert.NotNull(Find("Go6-2-1"));
        Assert.Null(Find("Go6-1-1"));

        Save(g =>
        {
            // Marking 6-2 as passed is expected to show its box open; the 2-3 box stays closed.
            g.playerProperties.gameProgress[0].passBattles.Add(new BattleSelector { battleId = "6-2", subBattleIndex = 1 });
            return g;
        });
        Run("click ReturnButton", "click GamingButton");
        Assert.Equal("BoxOpen", Sprite("4-2/Box/BoxImage"));
        Assert.Equal("BoxOpen", Sprite("6-2/Part1/BoxImage1"));
        Assert.Equal("BoxClose", Sprite("2-3/Box/BoxImage"));
    }

    [Fact]
    public void MapOpensTheLevelAfterTheSavedOneAndStartsItsBattle()
    {
        Start();
        // Saving sub-battle 2 of level "1" as completed fills Part2 and offers only Go1-3, and
        // clicking it starts that battle with sub-battle 3 selected.
        SaveCompleted("1", 2);
        OpenMap();

        Assert.Equal(1f, Find("1/Part2").GetComponent<Image>().fillAmount);
        Assert.Null(Find("Go1-2"));
        Assert.NotNull(Find("Go1-3"));
        Assert.Null(Find("Go1-4"));
        Run("click Go1-3");

        Assert.NotNull(Find("CombatUI(Clone)"));
        Assert.Equal(3, Game.gamePropertiesAccessor.Value.GetSelectedBattle().subBattleIndex);
    }
}
