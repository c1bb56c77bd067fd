/*
 * Hub panel with settings, continue and restart buttons, all reading the shared game-properties
 * accessor. Continue and the restart button's visibility use the same test. The test is whether
 * the selected battle is "1" with a sub-battle index below 1. If so, continue opens career choice
 * and restart is hidden; otherwise it opens level choice. Restart only opens a confirmation box,
 * and its Yes button clears player data.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamingUI : QUIPanel
{
    GameState.GamePropertiesAccessor gamePropertiesAccessor;
    int careeid;
    GameObject SecondVerify;
    Button SettingButton;
    Button GamingButton;
    Button RestartButton;
    Button YesButton;
    Button NOButton;
    public override void Init()
    {
        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
        careeid = gamePropertiesAccessor.Value.GetSelectedCareerId();
        SecondVerify = GetGo("SecondVerify");
        SettingButton = GetGo<Button>("SettingButton");
        GamingButton = GetGo<Button>("GamingButton");
        RestartButton = GetGo<Button>("RestartButton");
        YesButton = GetGo<Button>("YesButton");
        NOButton = GetGo<Button>("NOButton");
        AddEventOnBtn(SettingButton, OnClickSettingButton);
        AddEventOnBtn(GamingButton, OnClickGamingButton);
        AddEventOnBtn(RestartButton, OnClickRestartButton);
        AddEventOnBtn(YesButton, OnClickYesButton);
        AddEventOnBtn(NOButton, OnClickNOButton);
    }
    public override void Enter()
    {
        base.Enter();
        IsHideRestartButton();
        // The confirmation box is hidden on every Enter, so one left open earlier does not
        // reappear.
        SecondVerify.SetActive(false);
    }
    public override void Exit()
    {
        base.Exit();
    }
    public override void End()
    {

    }
    void OnClickSettingButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);
        MonoSingleton<QUISingleton>.Instance.OpenPanel<SettingUI>(ePanelType.Popup);
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.Settings);
    }
    void OnClickGamingButton()
    {

        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);

        //第一关第一个BOSS，不需要走地图,选完职业直接进行SubBattle关卡
        var gameProperty = gamePropertiesAccessor.Value;
        // Example: battle "1" with index 0 opens ChooseCareerUI. Battle "1" with index 1, or
        // battle "2" with any index, falls through to ChoiceLevelUI.
        if (gameProperty.playerProperties.selectedBattle.battleId == "1")
        {
            if (gameProperty.playerProperties.selectedBattle.subBattleIndex < 1)
            {
                MonoSingleton<QUISingleton>.Instance.OpenPanel<ChooseCareerUI>(ePanelType.Window);
                return;
            }
        }
     
        MonoSingleton<QUISingleton>.Instance.OpenPanel<ChoiceLevelUI>(ePanelType.Window);
    }

    void OnClickRestartButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);
        // Restart does not clear anything by itself; the clear waits for the Yes button.
        SecondVerify.SetActive(true);
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.Refreash);

    }
    void OnClickYesButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        // Clears the data, closes the confirmation and hides the restart button directly, without
        // re-running IsHideRestartButton.
        Singleton<GameLocalDataInfo>.Instance.ClearPlayerData();
        SecondVerify.SetActive(false);
        RestartButton.gameObject.SetActive(false);
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.Refresh_Yes);
    }
    void OnClickNOButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        SecondVerify.SetActive(false);
    }
    /// <summary>
    /// The button is shown exactly when continuing would open level choice instead of career
    /// choice.
    /// </summary>
    void IsHideRestartButton()
    {
        //第一关第一个BOSS，不需要地图
        var gameProperty = gamePropertiesAccessor.Value;
        if (gameProperty.playerProperties.selectedBattle.battleId == "1")
        {
            if (gameProperty.playerProperties.selectedBattle.subBattleIndex < 1)
            {
                RestartButton.gameObject.SetActive(false);
                return;
            }
        }
        RestartButton.gameObject.SetActive(true);
    }
}
