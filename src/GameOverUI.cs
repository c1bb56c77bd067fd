/*
 * Shows the defeat screen with the selected career's battle stats. Init caches the child widgets
 * and the shared game-properties accessor once. Each Enter plays a sound and refreshes the
 * accessor before reading the career id. It then fills the three stat texts through
 * GetBattlePlayData, starts the intro animation and reports the failed level to the SDK manager.
 * The continue button wipes the player data and returns to GamingUI.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverUI : QUIPanel
{
    Button GoOnButton;
    Text CardNumText;
    Text EnemyNumText;
    Text AttackNumText;
    GameObject HuiChenParent;
    Image huichen1;
    Image huichen2;
    Image huichen3;
    GameObject TitleImage, Image1, Image2, Image3;
    GameObject CardNunImage, EnenyNumImage, AttackNumImage;

    /// <summary>
    /// Taken from the game controller in Init and reused on every Enter; Enter refreshes it before
    /// reading, so stats come from the current properties.
    /// </summary>
    GameState.GamePropertiesAccessor gamePropertiesAccessor;
    int careeid;
    /// <summary>
    /// Text for the three counters, written by GetBattlePlayData and copied into the Text fields
    /// right after.
    /// </summary>
    string EnemyNum, AttackNum, CardNum;

    public override void Init()
    {
        GoOnButton = GetGo<Button>("GoOnButton");
        AddEventOnBtn(GoOnButton, OnClickGoOnButton);

        CardNumText = GetGo<Text>("CardNumText");
        EnemyNumText = GetGo<Text>("EnemyNumText");
        AttackNumText = GetGo<Text>("AttackNumText");
        HuiChenParent = GetGo("HuiChenParent");
        huichen1 = GetGo<Image>("huichen1");
        huichen2 = GetGo<Image>("huichen2");
        huichen3 = GetGo<Image>("huichen3");

        TitleImage = GetGo("TitleImage");
        Image1 = GetGo("Image1");
        Image2 = GetGo("Image2");
        Image3 = GetGo("Image3");
        CardNunImage = GetGo("CardNunImage");
        EnenyNumImage = GetGo("EnenyNumImage");
        AttackNumImage = GetGo("AttackNumImage");

        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;

    }

    public override void Enter()
    {
        base.Enter();
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenGameOverUI, 1.0f);
        gamePropertiesAccessor.Refresh();
        careeid = gamePropertiesAccessor.Value.GetSelectedCareerId();
        GetBattlePlayData();

        EnemyNumText.text = EnemyNum;
        AttackNumText.text = AttackNum;
        CardNumText.text = CardNum;

        StartCoroutine(Animation());

        MonoSingleton<SDKmanager>.Instance.FailLevel(gamePropertiesAccessor.Value.GetCurCompleteBattleLevel(),"战斗失败");
    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void End()
    {

    }

    /// <summary>
    /// Scans every progress entry and keeps the counters of the one whose careerId equals careeid.
    /// If several match, the last one wins. If none match, the three strings keep their earlier
    /// values, or null before any match.
    /// </summary>
    void GetBattlePlayData()
    {
        var gameProperty = gamePropertiesAccessor.Value;
        foreach (var progress in gameProperty.playerProperties.gameProgress)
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

    /// <summary>
    /// Player data is cleared before GamingUI opens as a window, so the hub is entered after the
    /// reset.
    /// </summary>
    void OnClickGoOnButton()
    {
        Singleton<GameLocalDataInfo>.Instance.ClearPlayerData();
        MonoSingleton<QUISingleton>.Instance.OpenPanel<GamingUI>(ePanelType.Window);
    }

    /// <summary>
    /// Intro sequence driven by DOTween tweens that run on their own, with WaitForSeconds yields
    /// spacing the stages.
    /// </summary>
    IEnumerator Animation()
    {
        // Every element is first put back in its start pose: a large title, semi-opaque dust,
        // hidden stats and button, and empty fills. This makes each Enter replay from the same
        // look.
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

        TitleImage.transform.DOScale(1, 0.3f);

        HuiChenParent.SetActive(true);
        huichen1.DOColor(new Color(1, 1, 1, 0), 0.6f);
        huichen2.DOColor(new Color(1, 1, 1, 0), 0.6f);
        huichen3.DOColor(new Color(1, 1, 1, 0), 0.6f);

        huichen1.transform.DOScale(2, 0.6f);
        huichen2.transform.DOScale(2, 0.6f);
        huichen3.transform.DOScale(2, 0.6f);

        // Title timing: it shrinks from 4 to 1 in 0.3 s, overshoots to 1.2 in 0.1 s, then settles
        // to 1 in 0.05 s. The fills start only after these 0.45 s.
        yield return new WaitForSeconds(0.3f);

        TitleImage.transform.DOScale(1.2f, 0.1f);

        yield return new WaitForSeconds(0.1f);

        TitleImage.transform.DOScale(1, 0.05f);

        yield return new WaitForSeconds(0.05f);

        Image1.GetComponent<Image>().DOFillAmount(1, 0.3f);
        Image2.GetComponent<Image>().DOFillAmount(1, 0.3f);
        Image3.GetComponent<Image>().DOFillAmount(1, 0.3f);

        yield return new WaitForSeconds(0.3F);

        // The icons pop to 1.4 in 0.05 s and the button in 0.1 s. After a 0.1 s wait all four
        // settle to 1 in 0.02 s, so the whole sequence ends about 0.87 s after it starts.
        CardNunImage.transform.DOScale(1.4f, 0.05f);
        EnenyNumImage.transform.DOScale(1.4f, 0.05f);
        AttackNumImage.transform.DOScale(1.4f, 0.05f);
        GoOnButton.transform.DOScale(1.4f, 0.1f);

        yield return new WaitForSeconds(0.1F);

        CardNunImage.transform.DOScale(1, 0.02f);
        EnenyNumImage.transform.DOScale(1, 0.02f);
        AttackNumImage.transform.DOScale(1, 0.02f);
        GoOnButton.transform.DOScale(1, 0.02f);
    }

}
