/*
 * Drives a started game session through text commands and checks the title screen and its looping
 * music, the word tables loaded for the saved language, and the quit prompt.
 */
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The start: the title screen with its music, in the saved language, and the quit prompt.</summary>
public class StartTests : GameSession
{
    [Fact]
    public void StartOpensTheTitleScreenWithItsMusic()
    {
        Start();

        Run("show");
        // Carriage returns are removed so the expected tree text matches whatever line endings the
        // output uses.
        Assert.Contains("MainUI(Clone)\n    PlayButton [Button]", output.ToString().Replace("\r", ""));
        Assert.True(Object.FindObjectOfType<MainUI>().isActiveAndEnabled);
        AudioSource music = null;
        // The looping source is taken as the music; if several loop, the last one wins, and if
        // none loops, music stays null.
        foreach (AudioSource source in QAudioSingleton.Instance.gameObject.GetComponents<AudioSource>())
        {
            if (source.loop)
            {
                music = source;
            }
        }
        Assert.Equal("Bgm", music.clip.name);
        Assert.True(music.isPlaying);
        Assert.False(music.mute);
    }

    [Fact]
    public void StartLoadsTheTablesOfTheLanguageSavedLastTime()
    {
        // The language is saved before Start, so Start reads English.
        PlayerPrefs.SetInt("_keyLanguageType", (int)gLanguageType.English);
        PlayerPrefs.Save();

        Start();

        Assert.Equal("Stab", Singleton<GameDateLoad>.Instance._dicAllWords["HandCardMessage"][1]["卡牌名称"]);
    }

    [Fact]
    public void BackOrHomeKeyAsksBeforeQuitting()
    {
        Start();

        Run("key Escape");
        Assert.NotNull(Find("QuitUI/QuitButton"));
        Run("click NoButton");
        Assert.Null(Find("QuitUI"));
        // Home brings up the same prompt as Escape, and confirming it ends the engine.
        Run("key Home", "click QuitButton");
        Assert.True(Engine.HasQuit);
    }
}
