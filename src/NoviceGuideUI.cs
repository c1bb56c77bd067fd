/*
 * Runs a three-page swipe tutorial that opens with a looping hand hint and ends in a yes/no exit
 * prompt. Init caches the child objects, wires both buttons and takes a GameProperties copy, which
 * Enter marks as seen and saves before resetting to page one. Update calls SlideImage every frame,
 * and it turns each mouse press and release into a call to Left or Right. Those two methods share
 * leftNum as the page index and log a tutorial event for each page they show.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NoviceGuideUI : QUIPanel {

    private GameObject Image1;
    private GameObject Image2;
    private GameObject Image3;
    private GameObject LineImage;
    private GameObject HandImage;
    private GameObject ExitImage;
    private Button YesButton;
    private Button NoButton;

    /// <summary>
    /// Index of the visible page, from 0 (Image1) to 2 (Image3). Left raises it and Right lowers
    /// it, and Left stops raising it at 2.
    /// </summary>
    private int leftNum;
    /// <summary>
    /// Screen positions kept between frames, because the press and the release of one swipe come in
    /// different Update calls.
    /// </summary>
    private Vector3 startFingerPos = Vector3.zero;
    private Vector3 endFingerPos = Vector3.zero;

    private GameProperties gameProperties = new GameProperties();

    public override void Init()
    {
        Image1 = this.GetGo("Image1");
        Image2 = this.GetGo("Image2");
        Image3 = this.GetGo("Image3");
        LineImage = this.GetGo("LineImage");
        HandImage = this.GetGo("HandImage");
        ExitImage = this.GetGo("ExitImage");

        YesButton = this.GetGo<Button>("YesButton");
        NoButton = this.GetGo<Button>("NoButton");

        this.AddEventOnBtn(YesButton, OnClickYesButton);
        this.AddEventOnBtn(NoButton, OnClickNoButton);

        // Built once per Init, so each later Enter saves from this copy rather than from a fresh
        // read.
        gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(GameLocalDataInfo.Instance.GameProperties);
    }

    public override void End()
    {
        
    }

    public override void Enter()
    {
        base.Enter();
        // Marks the guide as seen and saves it on every opening, before the player has finished
        // the pages.
        SaveDate();

        SDKmanager.Instance.RecordCountEvent(TalkingDate.EventType.TutorialStart);

        Image1.SetActive(true);
        Image2.SetActive(false);
        Image3.SetActive(false);

        LineImage.SetActive(true);
        // Starts an endless restart loop on the hand, in place of the one an earlier Enter started.
        ShowHandMove();

        // Each opening starts over at the first page, with the exit prompt shrunk to zero and
        // hidden.
        leftNum = 0;

        ExitImage.transform.localScale = Vector3.zero;
        ExitImage.SetActive(false);
    }

    public override void Exit()
    {
        base.Exit();
    }

    private void SaveDate()
    {
        // The flag is written to the local data, saved to disk, and then the shared accessor is
        // refreshed so other panels read the new value.
        gameProperties.systemSettings.openNoviceGuideUI = true;
        GameLocalDataInfo.Instance.GameProperties = gameProperties;
        QSaveSingleton.Instance.SaveData();
        TestGameController.Instance.GetGameState.gamePropertiesAccessor.Refresh();
    }

    private void ShowHandMove()
    {
        // Kills any running hand tween first, so that calling Enter again does not stack a second
        // loop on the hand.
        HandImage.transform.DOKill();
        HandImage.transform.DOMoveX(-190, 1f).SetLoops(-1,LoopType.Restart);
    }

    private void Left()
    {
        LineImage.SetActive(false);

        // The line hint is hidden on the first left swipe and only comes back through Enter.
        if (leftNum == 0)
        {
            SDKmanager.Instance.RecordCountEvent(TalkingDate.EventType.Tutorial2);
            Image1.SetActive(false);
            Image2.SetActive(true);
            Image3.SetActive(false);
            leftNum++;
            return;
        }

        if (leftNum == 1)
        {
            SDKmanager.Instance.RecordCountEvent(TalkingDate.EventType.Tutorial3);
            Image1.SetActive(false);
            Image2.SetActive(false);
            Image3.SetActive(true);
            leftNum++;
            return;
        }

        // Reached from page 2, or index 2: every further left swipe replays the 0.3-second pop of
        // the exit prompt from scale zero.
        ExitImage.SetActive(true);

        ExitImage.transform.DOKill();
        ExitImage.transform.localScale = Vector3.zero;
        ExitImage.transform.DOScale(1, 0.3f);
    }

    private void Right()
    {
        // Steps back one page. At index 0 a right swipe does nothing.
        if (leftNum == 2)
        {
            SDKmanager.Instance.RecordCountEvent(TalkingDate.EventType.Tutorial2);
            Image1.SetActive(false);
            Image2.SetActive(true);
            Image3.SetActive(false);
            leftNum--;
            return;
        }

        if (leftNum == 1)
        {
            SDKmanager.Instance.RecordCountEvent(TalkingDate.EventType.Tutorial1);
            Image1.SetActive(true);
            Image2.SetActive(false);
            Image3.SetActive(false);
            leftNum--;
            return;
        }
    }

    private void Update()
    {
        SlideImage();
    }

    /// <summary>
    /// Public and polled: it reads mouse down and up from Input, so it only works when called every
    /// frame, as Update does while the guide shows. A press and release at the same x counts as a tap
    /// and changes no page.
    /// </summary>
    public void SlideImage()
    {
        bool released = false;

        if (Input.GetMouseButtonDown(0))
            startFingerPos = Input.mousePosition;
        if (Input.GetMouseButtonUp(0))
        {
            endFingerPos = Input.mousePosition;
            released = true;
        }

        if(released)
        {
            // Swiping from x=500 to x=300 gives -200, so Left runs. From 300 to 500 gives +200, so
            // Right runs.
            if ((endFingerPos.x - startFingerPos.x) > 0f)
                Right();
            else if ((endFingerPos.x - startFingerPos.x) < 0f)
                Left();
        }
    }

    private void OnClickYesButton()
    {
        SDKmanager.Instance.RecordCountEvent(TalkingDate.EventType.TutorialEnd);

        QAudioSingleton.Instance.PlayerEffectAudio(AudioName.ClickButton2, 1);

        ExitImage.SetActive(false);

        // Ends the tutorial by closing this popup after logging the end event.
        QUISingleton.Instance.ClosePopupPanel(true);
    }

    private void OnClickNoButton()
    {
        QAudioSingleton.Instance.PlayerEffectAudio(AudioName.ClickButton2, 1);

        ExitImage.SetActive(false);
    }
}
