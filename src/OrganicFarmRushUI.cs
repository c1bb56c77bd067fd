/*
 * Shows an end-of-run summary with a boss picture and three counters for the selected career, then
 * plays a timed intro animation. Enter refreshes the shared properties accessor, picks the boss
 * image from the selected battle, copies the career's battle counters into strings and writes them
 * to the texts. The Animation coroutine then sets every animated element back to its start state
 * and drives a short DOTween sequence. The continue button clears the player data and opens the
 * GamingUI window.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class OrganicFarmRushUI :  QUIPanel {

    private Button GoOnButton;

    private GameObject Boss1Image;
    private GameObject Boss2Image;

    private Text CardNumText;
    private Text EnemyNumText;
    private Text AttackNumText;

    private GameObject HuiChenParent;
    private Image huichen1;
    private Image huichen2;
    private Image huichen3;

    private GameObject TitleImage;
    private GameObject Image1;
    private GameObject Image2;
    private GameObject Image3;
    private GameObject CardNunImage;
    private GameObject EnenyNumImage;
    private GameObject AttackNumImage;

    private GameState.GamePropertiesAccessor gamePropertiesAccessor;
    /// <summary>
    /// Career id read on each Enter and used by GetBattlePlayData to find the matching progress
    /// entry.
    /// </summary>
    private int careeid;


    /// <summary>
    /// Hold the last counters found. They are not cleared between openings, so with no matching
    /// career the previous values, or null on the first opening, are shown.
    /// </summary>
    private string EnemyNum;
    private string AttackNum;
    private string CardNum;


    public override void Init()
    {
        GoOnButton = this.GetGo<Button>("GoOnButton");


        Boss1Image = this.GetGo("Boss1Image");
        Boss2Image = this.GetGo("Boss2Image");

        CardNumText = this.GetGo<Text>("CardNumText");
        EnemyNumText = this.GetGo<Text>("EnemyNumText");
        AttackNumText = this.GetGo<Text>("AttackNumText");

        HuiChenParent = this.GetGo("HuiChenParent");
        huichen1 = this.GetGo<Image>("huichen1");
        huichen2 = this.GetGo<Image>("huichen2");
        huichen3 = this.GetGo<Image>("huichen3");

        TitleImage = this.GetGo("TitleImage");
        Image1 = this.GetGo("Image1");
        Image2 = this.GetGo("Image2");
        Image3 = this.GetGo("Image3");
        CardNunImage = this.GetGo("CardNunImage");
        EnenyNumImage = this.GetGo("EnenyNumImage");
        AttackNumImage = this.GetGo("AttackNumImage");

        // The same accessor instance is kept for the panel's life and refreshed in Enter before
        // each read.
        gamePropertiesAccessor = TestGameController.Instance.GetGameState.gamePropertiesAccessor;

        this.AddEventOnBtn(GoOnButton, OnClickGoOnButton);
    }

    public override void Enter()
    {
        base.Enter();

        Boss1Image.SetActive(false);
        Boss2Image.SetActive(false);

        QAudioSingleton.Instance.PlayerEffectAudio(AudioName.OpenPaper, 1);

        // The refresh must come first, or the career id, battle id and counters could come from
        // stale data.
        gamePropertiesAccessor.Refresh();
        careeid = gamePropertiesAccessor.Value.GetSelectedCareerId();
        SetImageShow();


        // Must run before the three text assignments below, which only copy the strings it fills.
        GetBattlePlayData();

        EnemyNumText.text = EnemyNum;
        AttackNumText.text = AttackNum;
        CardNumText.text = CardNum;

        // Resets a static flag on CombatUI each time this summary opens.
        CombatUI.isOrganicFarmRush = false;

        StartCoroutine(Animation());
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void End()
    {

    }

    private void GetBattlePlayData()
    {
        GameProperties gameProperties = gamePropertiesAccessor.Value;
        // Scans every progress entry without breaking, so if two entries share the career id the
        // last one wins.
        foreach (CareerGameProgress progress in gameProperties.playerProperties.gameProgress)
        {
            if (careeid == progress.careerId)
            {
                EnemyNum = progress.battlePlayData.monsterDefeatCount.ToString();
                AttackNum = progress.battlePlayData.damageInflictTotal.ToString();
                CardNum = progress.battlePlayData.cardUsedCount.ToString();
                Debug.Log("++++++EnemyNum  :" + EnemyNum);
                Debug.Log("++++++AttackNum  :" + AttackNum);
                Debug.Log("++++++CardNum  :" + CardNum);
            }
        }
    }

    private void SetImageShow()
    {
        GameProperties gameProperties = gamePropertiesAccessor.Value;
        // Only battle "6-1" shows Boss1. Any other battle id shows Boss2. Enter hides both first,
        // so exactly one is visible.
        if (gameProperties.playerProperties.selectedBattle.battleId == "6-1")
        {
            Boss1Image.SetActive(true);
            return;
        }

        Boss2Image.SetActive(true);
    }





    private void OnClickGoOnButton()
    {
        // Player data is cleared before the GamingUI window opens, and the order of these two
        // calls is kept as it stands.
        GameLocalDataInfo.Instance.ClearPlayerData();
        QUISingleton.Instance.OpenPanel<GamingUI>(ePanelType.Window);

    }


    private IEnumerator Animation()
    {
        // Start values are set again on every run, so each Enter replays the animation from the
        // same state.
        TitleImage.transform.localScale = new Vector3(4, 4, 1);

        HuiChenParent.SetActive(false);
        huichen1.color = new Color(1, 1, 1, 0.6f);
        huichen2.color = new Color(1, 1, 1, 0.6f);
        huichen3.color = new Color(1, 1, 1, 0.6f);

        CardNunImage.transform.localScale = Vector3.zero;
        EnenyNumImage.transform.localScale = Vector3.zero;
        AttackNumImage.transform.localScale = Vector3.zero;
        GoOnButton.transform.localScale = Vector3.zero;
       
        Image1.GetComponent<Image>().fillAmount = 0;
        Image2.GetComponent<Image>().fillAmount = 0;
        Image3.GetComponent<Image>().fillAmount = 0;


        // Timeline from here: at 0s the title shrinks from 4 to 1 while the dust fades from 0.6
        // alpha and grows to scale 2 over 0.6s. At 0.3s the title goes to 1.2, and at 0.4s it goes
        // back to 1.
        TitleImage.transform.DOScale(1, 0.3f);

        HuiChenParent.SetActive(true);

        huichen1.DOColor(new Color(1, 1, 1, 0), 0.6f);
        huichen2.DOColor(new Color(1, 1, 1, 0), 0.6f);
        huichen3.DOColor(new Color(1, 1, 1, 0), 0.6f);

        huichen1.transform.DOScale(2, 0.6f);
        huichen2.transform.DOScale(2, 0.6f);
        huichen3.transform.DOScale(2, 0.6f);

        yield return new WaitForSeconds(0.3f);

        TitleImage.transform.DOScale(1.2f, 0.1f);

        yield return new WaitForSeconds(0.1f);

        TitleImage.transform.DOScale(1, 0.05f);

        yield return new WaitForSeconds(0.05f);

        // At 0.45s the three bars fill from 0 to 1 over 0.3s.
        Image1.GetComponent<Image>().DOFillAmount(1, 0.3f);
        Image2.GetComponent<Image>().DOFillAmount(1, 0.3f);
        Image3.GetComponent<Image>().DOFillAmount(1, 0.3f);

        yield return new WaitForSeconds(0.3f);

        // At 0.75s the counters pop to 1.4 and the button follows more slowly. At 0.85s all of
        // them settle to 1, and the sequence ends near 0.87s.
        CardNunImage.transform.DOScale(1.4f, 0.05f);
        EnenyNumImage.transform.DOScale(1.4f, 0.05f);
        AttackNumImage.transform.DOScale(1.4f, 0.05f);
        GoOnButton.transform.DOScale(1.4f, 0.1f);

        yield return new WaitForSeconds(0.1f);

        CardNunImage.transform.DOScale(1, 0.02f);
        EnenyNumImage.transform.DOScale(1, 0.02f);
        AttackNumImage.transform.DOScale(1, 0.02f);
        GoOnButton.transform.DOScale(1, 0.02f);

    }
   
}
