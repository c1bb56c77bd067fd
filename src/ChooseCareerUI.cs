/*
 * Career-selection screen with three buttons, each of which highlights one career picture and
 * slides a hand marker under it. Each handler greys all three pictures and whitens the chosen one.
 * It then moves the chosen picture to sibling index 2 and tweens the hand to that career's X
 * position. The confirm button is shown only while the assassin is selected, and Enter selects the
 * assassin by default. Confirm opens EquipUI and return opens GamingUI.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChooseCareerUI : QUIPanel
{
    //手部图片
    private Image HandImage;

    private Image ChooseMageImage;

    private Image ChooseWarriorImage;
    private Image ChooseAssassinImage;


    //刺客
    private Button AssassinButton;
    //战士
    private Button WarriorButton;
    //法师
    private Button MageButton;

    //确定按钮
    private Button YesButton;

    //返回按钮
    private Button ReturnButton;

    //手部图片位置数组
    private float[] handPosX = new float[3] { -110, 160, 430 };

    public override void Init()
    {
        HandImage = GetGo<Image>("HandImage");

        ChooseMageImage = GetGo<Image>("ChooseMageImage");
        ChooseWarriorImage = GetGo<Image>("ChooseWarriorImage");
        ChooseAssassinImage = GetGo<Image>("ChooseAssassinImage");

        AssassinButton = GetGo<Button>("AssassinButton");
        WarriorButton = GetGo<Button>("WarriorButton");
        MageButton = GetGo<Button>("MageButton");

        YesButton = GetGo<Button>("YesButton");

        ReturnButton = GetGo<Button>("ReturnButton");

        AddEventOnBtn(AssassinButton, OnClickAssassinButton);
        AddEventOnBtn(WarriorButton, OnClickWarriorButton);
        AddEventOnBtn(MageButton, OnClickMageButton);
        AddEventOnBtn(YesButton, OnClickYesButton);
        AddEventOnBtn(ReturnButton, OnClickReturnButton);
    }

    public override void Enter()
    {
        base.Enter();
        // Each visit starts on the assassin, with its sound, hand move and visible confirm button.
        OnClickAssassinButton();
    }
    public override void Exit()
    {
        base.Exit();

    }
    public override void End()
    {

    }

    //按下刺客按钮
    private void OnClickAssassinButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenPaper);

        MakeAllGrey();
        ChooseAssassinImage.color = Color.white;
        // Moving the picture to sibling index 2 draws it after the siblings at indexes 0 and 1.
        ChooseAssassinImage.transform.SetSiblingIndex(2);
        HandImage.transform.DOLocalMoveX(handPosX[0], 0.5f);
        // Only this handler shows YesButton; the warrior and mage handlers hide it, so confirm can
        // be pressed only with the assassin chosen.
        YesButton.gameObject.SetActive(true);

    }

    //按下战士按钮
    private void OnClickWarriorButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenPaper);
        MakeAllGrey();
        ChooseWarriorImage.color = Color.white;
        ChooseWarriorImage.transform.SetSiblingIndex(2);
        HandImage.transform.DOLocalMoveX(handPosX[1], 0.5f);
        YesButton.gameObject.SetActive(false);
    }

    //按下法师按钮
    private void OnClickMageButton()
    {

        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenPaper);
        MakeAllGrey();
        ChooseMageImage.color = Color.white;
        ChooseMageImage.transform.SetSiblingIndex(2);
        HandImage.transform.DOLocalMoveX(handPosX[2], 0.5f);
        YesButton.gameObject.SetActive(false);


    }

    //按下YesButton
    private void OnClickYesButton()
    {
        //播放热键点击音效
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);

        //打开EquipUI界面
        MonoSingleton<QUISingleton>.Instance.OpenPanel<EquipUI>(ePanelType.Window);
    }

    //按下返回键
    private void OnClickReturnButton()
    {
        //播放热键点击音效
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);

        //打开GamingUI界面
        MonoSingleton<QUISingleton>.Instance.OpenPanel<GamingUI>(ePanelType.Window);
    }


    //让所有按钮旁边的图片呈现灰色
    private void MakeAllGrey()
    {
        // Half-intensity grey with full alpha; each handler calls this first, so only the picture
        // it then whitens stands out.
        ChooseAssassinImage.color = new Color(0.5f, 0.5f, 0.5f, 1);
        ChooseWarriorImage.color = new Color(0.5f, 0.5f, 0.5f, 1);
        ChooseMageImage.color = new Color(0.5f, 0.5f, 0.5f, 1);
    }

}
