/*
 * Popup for switching music and sound effects on and off and for showing a language choice. Init
 * reads the current flags from QGameSetupSingleton. Each switch flips its local flag, writes it
 * straight back to the singleton and swaps the open or close sprite. YesButton copies the
 * singleton's flags into the saved game properties, saves, refreshes the accessor and plays a
 * shrink animation before closing the popup.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingUI : QUIPanel
{
    private GameState.GamePropertiesAccessor gamePropertiesAccessor;
    private GameObject BG; //动画背景
    private Button YesButton; //确认按钮
    private Button MusicButton; //音乐开关按钮
    private Button EffectButton; //音效开关按钮
    private Button LanguageClickImage; //语言选择按钮
    private Button ChineseImage; //中文按钮，暂时
    private Image MusicButtonImage; //音乐开关图
    private Image EffectButtonImage;//音效开关图
    /// <summary>
    /// Local copies of the singleton's sound flags, read once in Init and kept in step by the click
    /// handlers.
    /// </summary>
    private bool isOpenMusic;
    private bool isOpenEffect;
    private bool isOpenLanguage;
    public override void Init()
    {
        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
        isOpenMusic = Singleton<QGameSetupSingleton>.Instance.SoundMusic;
        isOpenEffect = Singleton<QGameSetupSingleton>.Instance.SoundEffect;
        isOpenLanguage = false;
        BG = GetGo("BG");
        YesButton = GetGo<Button>("YesButton");
        MusicButton = GetGo<Button>("MusicButton");
        EffectButton = GetGo<Button>("EffectButton");
        LanguageClickImage = GetGo<Button>("LanguageClickImage");
        ChineseImage = GetGo<Button>("ChineseImage");
        // The same objects are fetched a second time, as Image, so their sprite can be swapped.
        MusicButtonImage = GetGo<Image>("MusicButton");
        EffectButtonImage = GetGo<Image>("EffectButton");
        AddEventOnBtn(YesButton, OnClickYesButton);
        AddEventOnBtn(MusicButton, OnClickMusicButton);
        AddEventOnBtn(EffectButton, OnClickEffectButton);
        AddEventOnBtn(LanguageClickImage, OnClickLanguageClickImage);
        AddEventOnBtn(ChineseImage, OnClickChineseImage);
    }

    public override void End()
    {
    }

    public override void Enter()
    {
        base.Enter();
        StartCoroutine(EnterAnimator());
        // Icons are redrawn from the local flags each time the panel opens, and the language list
        // always starts hidden.
        ButtonImage(isOpenMusic, MusicButtonImage);
        ButtonImage(isOpenEffect, EffectButtonImage);
        isOpenLanguage = false;
        ChineseImage.gameObject.SetActive(false);
    }

    public override void Exit()
    {
        base.Exit();
    }

    /// <summary> 进入动画 </summary>
    IEnumerator EnterAnimator()
    {
        // Scale pops from 0 to 1.1 in 0.1 s, dips to 0.9 in 0.02 s, then settles at 1. Each wait
        // matches its tween's length, so the steps do not overlap.
        BG.transform.localScale = Vector3.zero;
        BG.transform.DOScale(1.1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        BG.transform.DOScale(0.9f, 0.02f);
        yield return new WaitForSeconds(0.02f);
        BG.transform.DOScale(1f, 0.01f);
    }
    /// <summary> 退出动画 </summary>
    IEnumerator ExitAnimator()
    {
        BG.transform.DOScale(0, 0.1f);
        yield return new WaitForSeconds(0.1f);
        // The popup is closed only after the 0.1 s shrink has had time to finish.
        MonoSingleton<QUISingleton>.Instance.ClosePopupPanel();
    }
    /// <summary> 切换音乐 </summary>
    private void OnClickMusicButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        isOpenMusic = !isOpenMusic;
        // The change takes effect in the singleton at once, but it reaches the saved data only
        // when YesButton is pressed.
        Singleton<QGameSetupSingleton>.Instance.SoundMusic = isOpenMusic;
        ButtonImage(isOpenMusic, MusicButtonImage);
    }

    /// <summary> 设置开关按钮图片 </summary>
    private void ButtonImage(bool isOpen, Image ButtonImage)
    {
        if (isOpen)
        {
            // Both switch sprites load from Resources under Image/SettingUI.
            ButtonImage.sprite = Resources.Load<Sprite>("Image/SettingUI/open");
        }
        else
        {
            ButtonImage.sprite = Resources.Load<Sprite>("Image/SettingUI/close");
        }
    }
    private void OnClickEffectButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        isOpenEffect = !isOpenEffect;
        Singleton<QGameSetupSingleton>.Instance.SoundEffect = isOpenEffect;
        ButtonImage(isOpenEffect, EffectButtonImage);
    }

    private void OnClickLanguageClickImage()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        isOpenLanguage = !isOpenLanguage;
        ChineseImage.gameObject.SetActive(isOpenLanguage);
    }

    private void OnClickChineseImage()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        // Flips the flag back to false and hides the list, so the next click on LanguageClickImage
        // shows the list again.
        isOpenLanguage = !isOpenLanguage;
        ChineseImage.gameObject.SetActive(false);
    }
    /// <summary>确认设置 </summary>
    private void OnClickYesButton()
    {
        GameProperties gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(
            Singleton<GameLocalDataInfo>.Instance.GameProperties);
        // Values are read from the singleton rather than the local flags; the two agree because
        // the handlers update both.
        gameProperties.systemSettings.musicVolumnOn = Singleton<QGameSetupSingleton>.Instance.SoundMusic;
        gameProperties.systemSettings.effectVolumnOn = Singleton<QGameSetupSingleton>.Instance.SoundEffect;
        Singleton<GameLocalDataInfo>.Instance.GameProperties = gameProperties;
        Singleton<QSaveSingleton>.Instance.SaveData();
        gamePropertiesAccessor.Refresh();
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        StartCoroutine(ExitAnimator());
    }
}
