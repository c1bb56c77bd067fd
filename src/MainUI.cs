/*
 * Title screen. Entering starts the background music at volume 0.15 at once and the button-drop
 * sound after a 0.5 s delay. The play button leads on to the GamingUI hub.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainUI : QUIPanel
{
    Button PlayButton;

    public override void Init()
    {
        PlayButton = GetGo<Button>("PlayButton");
        AddEventOnBtn(PlayButton, OnClickPlayButton);
    }

    public override void Enter()
    {
        base.Enter();
        StartCoroutine(AudioPlay());
        //背景音乐和按钮音效
        MonoSingleton<QAudioSingleton>.Instance.PlayeMusicAudio(AudioName.BGMusic,0.15f);

    }

    IEnumerator AudioPlay()
    {
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.MainButtonDropOut);
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void End()
    {

    }
    /// <summary>
    /// Plays the click sound, opens GamingUI as a window and records the start-button count event.
    /// </summary>
    void OnClickPlayButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);
        MonoSingleton<QUISingleton>.Instance.OpenPanel<GamingUI>(ePanelType.Window);
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.StartButton);
    }
}
