/*
 * Drives the battle screen panel. Init looks up child objects, wires button clicks and subscribes
 * handlers to battle events. Enter resets the view and then, depending on saved settings and a
 * static flag, opens the novice guide, opens the level-cut panel or loads the battle. While the
 * battle runs, events update the draw button, the round-over button, the round banners and timed
 * tips. When the battle ends, OverThisGame adds this battle's stats to the career's saved totals;
 * on a win OpenWinUI records progress and CloseWinUI fills the static reward lists and routes to a
 * reward panel, and on a loss the game-over panel opens. A pause panel with a two-page swipeable
 * help view is also handled here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CombatUI : QUIPanel
{

    /// <summary>
    /// Set true in OpenWinUI when the selected battle id is "6-1" or "6-2"; nothing in this class
    /// sets it back to false.
    /// </summary>
    public static bool isOrganicFarmRush = false; //是否加入有机农场

    /// <summary>
    /// The three reward lists are static and shared: Enter clears all of them before a battle and
    /// CloseWinUI fills them after a win, before a reward panel opens.
    /// </summary>
    public static List<int> cardGroupRewards = new List<int>();

    public static List<int> equipmentRewards = new List<int>();

    public static List<int> attributeRewards = new List<int>();


    /// <summary>
    /// Index of the help page on show, 0 or 1; Left and Right move it, and Enter and
    /// OnClickHelpButton reset it to 0.
    /// </summary>
    private int leftNum;//最左边的第几个
    /// <summary>
    /// Pointer positions at press and release, kept in fields so that SlideImage can measure a
    /// swipe that spans many frames.
    /// </summary>
    private Vector3 startFingerPos = Vector3.zero;
    private Vector3 endFingerPos = Vector3.zero;

    private bool isCanReDrawAll;

    /// <summary>
    /// Created and bound to the Pool object at the end of Init.
    /// </summary>
    private CardSpawnManager cardSpawnManager;

    private Button GetCardButton;
    private Text ResetConstText;

    private Button RoundOverButton;

    private Button PauseButton;




    private GameObject WinGameUI;

    private GameObject BlackBoo;

    private GameObject PauseUI;

    private GameObject tips;
    private Text tipsText;



    /// <summary>
    /// Cached view of the game properties; Refresh is called after every save in this class so that
    /// Value reflects what was just written.
    /// </summary>
    private GameState.GamePropertiesAccessor gamePropertiesAccessor;
    /// <summary>
    /// Career selected when Enter ran; used to find this career's entries in the progress and state
    /// lists.
    /// </summary>
    private int careerId;

    /// <summary>
    /// Built from the loaded word dictionary; TipsText uses it to look up a tip message by id.
    /// </summary>
    PropertiesReader propertiesReader;


    #region 回合顺序提示
    /// <summary>
    /// RoundObj holds the four round banners as children; Enter and CloseRoundImage hide every
    /// child, and OnpenRoundImage shows one.
    /// </summary>
    private GameObject RoundObj;
    private GameObject AttackRound;
    private GameObject DefenceRound;
    private GameObject EnemyRound;
    private GameObject ReinforcementRound;
    #endregion

    private GameObject Pool;


    /// <summary>
    /// Gates Enter: the battle setup runs only on an Enter where this is already true.
    /// </summary>
    public static bool isOpenLevelCutToCombatUI;//是否已经打开主界面过场动画

    #region 暂停界面
    private GameObject PauseTipImage;//暂停界面提示图
    private GameObject HelpTipImage;//帮助界面提示图
    private GameObject PauseUIBG;

    private Button GiveUpButton;
    private Button ReturnMainUIButton;
    private Button ReturnButton;
    private Button HelpButton;
    private GameObject HelpObj;

    #endregion



    /// <summary>
    /// Runs the one-time lookups and subscriptions; Enter and the handlers rely on every field
    /// assigned here.
    /// </summary>
    public override void Init()
    {
        Pool = GetGo("Pool");


        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;

        propertiesReader = new PropertiesReader(Singleton<GameDateLoad>.Instance._dicAllWords);

        // 按钮初始化
        GetCardButton = GetGo<Button>("GetCardButton");
        ResetConstText = GetGo<Text>("ResetConstText");
        RoundOverButton = GetGo<Button>("RoundOverButton");
        PauseButton = GetGo<Button>("PauseButton");


        WinGameUI = GetGo("WinGameUI");

        BlackBoo = GetGo("BlackBoo");

        PauseUI = GetGo("PauseUI");

        tips = GetGo("tips");
        tipsText = GetGo<Text>("tipsText");
        

        PauseTipImage = GetGo("PauseTipImage");
        HelpTipImage = GetGo("HelpTipImage");

        // Button handlers; the subscriptions that follow attach two handlers, BattleRoundChange
        // and ChangeRoundOverButtonImage, to the same round-change event.
        AddEventOnBtn(GetCardButton, OnClickGetCardButton);
        AddEventOnBtn(RoundOverButton, OnClickRoundOverButton);
        AddEventOnBtn(PauseButton, OnClickPauseButton);

        //抽卡变回合结束变化
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.BattleRoundChange.ToString(), BattleRoundChange);

        //玩家状态变化
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.PlayerStateChange.ToString(), PlayerStateChange);

        //回合改变时，RoundOcerButton按钮改变喊话
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.BattleRoundChange.ToString(), ChangeRoundOverButtonImage);

        //结束游戏发送事件解锁UI和卡牌
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.BattleEndSettle.ToString(), OverThisGame);

        //回合阶段变化变化回合显示
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.RoundStateChange.ToString(), ChangeRoundImage);

        //战斗提示变化
        Singleton<QEventSingleton>.Instance.AddEvent(BattleEvent.TipsChange.ToString(), TipsChange);


        #region 暂停界面
        PauseUIBG = GetGo("PauseUIBG");
        GiveUpButton = GetGo<Button>("GiveUpButton");
        ReturnMainUIButton = GetGo<Button>("ReturnMainUIButton");
        HelpButton = GetGo<Button>("HelpButton");
        ReturnButton = GetGo<Button>("ReturnButton");
        HelpObj = GetGo("HelpObj");

        AddEventOnBtn(GiveUpButton, OnClickGiveUpButton);
        AddEventOnBtn(ReturnMainUIButton, OnClickReturnMainUIButton);
        AddEventOnBtn(HelpButton, OnClickHelpButton);
        AddEventOnBtn(ReturnButton, OnClickReturnButton);
        #endregion


        //回合显示UI初始化
        RoundObj = GetGo("RoundObj");
        AttackRound = GetGo("AttackRound");
        DefenceRound = GetGo("DefenceRound");
        EnemyRound = GetGo("EnemyRound");
        ReinforcementRound = GetGo("ReinforcementRound");


        // Reset here, so after Init the first Enter with the guide done opens the level-cut panel
        // instead of loading the battle.
        isOpenLevelCutToCombatUI = false;

        cardSpawnManager = new CardSpawnManager();
        cardSpawnManager.Init(Pool);
    }

    /// <summary>
    /// Runs each time the panel is shown: it resets transient UI, then takes one of three paths.
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        GameProperties gameProperties = Singleton<GameLocalDataInfo>.Instance.GameProperties;

        leftNum = 0;

        HelpObj.SetActive(false);


        PauseTipImage.SetActive(false);
        HelpTipImage.SetActive(false);


        //初始化洗牌
        isCanReDrawAll = true;

        //关闭查看装备界面
        GameLocalDataInfo.isOpenEquipUI = false;

        // Tips start hidden at zero scale; ShowTips scales them up.
        tips.transform.localScale = Vector3.zero;


        WinGameUI.SetActive(false);


        PauseUI.SetActive(false);


        foreach (Transform trans in RoundObj.transform)
        {
            trans.gameObject.SetActive(false);
        }


        // Refreshed before reading the career id so that the selection is current.
        gamePropertiesAccessor.Refresh();
        careerId = gamePropertiesAccessor.Value.GetSelectedCareerId();


        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo();


        // If the guide flag is false, only the novice guide opens. If it is true and
        // isOpenLevelCutToCombatUI is false, the level-cut panel opens. Only when both are true is
        // the battle set up.
        if (!gameProperties.systemSettings.openNoviceGuideUI)
        {
            //显示新手引导
            MonoSingleton<QUISingleton>.Instance.OpenPanel<NoviceGuideUI>(ePanelType.Popup);
        }
        else
        {
            if (!isOpenLevelCutToCombatUI)
            {
                //已经办完手续并开始游戏
                MonoSingleton<QUISingleton>.Instance.OpenPanel<LevelCutToCombatUI>(ePanelType.Popup);
            }
            else
            {
                if (!gameProperties.systemSettings.onceClickPauseButton)
                {
                    // Pulses the pause button between scale 1 and 1.2, 0.5 s each way with no end,
                    // until the first OnClickPauseButton kills the tween.
                    PauseButton.transform.DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                }

                if (!gameProperties.systemSettings.onceClickHelpButton)
                {
                    // The help hint stays visible until the first help click saves
                    // onceClickHelpButton.
                    HelpTipImage.SetActive(true);
                }


                //设置战斗场景
                try
                {
                    // Any exception from loading the scene is caught and dropped, so the reward
                    // clearing, tip reset and level start below still run.
                    MonoSingleton<TestGameController>.Instance.LoadBattleScene();
                }
                catch (Exception)
                {

                    
                }


                // Cleared so that the rewards of a new win start from empty lists.
                cardGroupRewards.Clear();

                equipmentRewards.Clear();

                attributeRewards.Clear();


                // InitTips also kills any tip tweens left over from an earlier battle.
                InitTips();


                MonoSingleton<SDKmanager>.Instance.StartLevel(gamePropertiesAccessor.Value.GetCurCompleteBattleLevel());
            }
        }
    }

    public override void Exit()
    {
        base.Exit();
        MonoSingleton<TestGameController>.Instance.sceneBattleController.OnExit();
    }

    public override void End()
    {

    }

    #region 回合
    /// <summary>
    /// Updates the draw button from the round's current value through GetCardButtonChange.
    /// </summary>
    private void BattleRoundChange(object sender, EventArgs eventArgs)
    {
        BattleRoundChangeEventArgs args = eventArgs as BattleRoundChangeEventArgs;

        if (args.currentValue.handCardsCount != args.preValue.handCardsCount)
        {
            if (args.currentValue.handCardsCount > 5)
            {
                if (args.currentValue.cardUsedTotal != 0)
                {
                }
            }
        }
        
        
        GetCardButtonChange(args.currentValue);   
        
    }
    #endregion

    #region 玩家状态变化
    private void PlayerStateChange(object sender, EventArgs eventArgs)
    {
        PlayerStateChangeEventArgs args = eventArgs as PlayerStateChangeEventArgs;

        if (args.currentState.action != args.preState.action)
        {
        }

    }
    #endregion

    #region 战斗提示
    /// <summary>
    /// Forwards the tip id carried by the event to ShowTips.
    /// </summary>
    private void TipsChange(object sender, EventArgs eventArgs)
    {
        TipsEventArgs args = eventArgs as TipsEventArgs;

        ShowTips(args.id);
    }
    /// <summary>
    /// Timeline for a call at t = 0: the tip scales from 0 to 1 over 0.2 s, HideTips at 1.2 s fades
    /// image and text to transparent over 0.2 s, and InitTips at 1.4 s returns them to zero scale
    /// and opaque colours, ready for the next tip.
    /// </summary>
    private void ShowTips(int id)
    {

        // Cancels the hide of an earlier tip, kills running tweens and restores full scale and
        // colour first, so a new tip interrupts a fading one cleanly.
        CancelInvoke("HideTips");
        CancelInvoke("InitTips");
        InitTips();

        TipsText(id);

        tips.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear);

        // Counts how often each tip is shown, keyed by the id as a string.
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.TIPS, id.ToString());

        // Invoke and CancelInvoke find the method by its name, so renaming HideTips or InitTips
        // means changing these strings too.
        Invoke("HideTips", 1.2f);
    }
    private void HideTips()
    {
        tips.transform.GetComponent<Image>().DOColor(Color.clear, 0.2f).SetEase(Ease.Linear);

        tipsText.DOColor(new Color(0, 0, 0, 0), 0.2f).SetEase(Ease.Linear);

        // The delay equals the fade length, so the reset happens just as the fade ends.
        Invoke("InitTips", 0.2f);
    }
    private void TipsText(int id)
    {

        tipsText.text = propertiesReader.GetTipsMessageById(id);
    }

    /// <summary>
    /// Tweens are killed first so that a running scale or fade cannot overwrite the values set
    /// below.
    /// </summary>
    private void InitTips()
    {
        tips.transform.DOKill();
        tipsText.DOKill();

        tips.transform.localScale = Vector3.zero;
        // Restores the opaque white image and black text that HideTips faded out.
        tips.transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        tipsText.color = new Color(0, 0, 0, 1);
    }
    #endregion

    #region 重铺按钮
    /// <summary>
    /// Plays a sound and raises PlayerDrawCard; the draw itself is done by whatever listens to that
    /// event.
    /// </summary>
    private void OnClickGetCardButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OverRoundButton, 1.0f);

        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.PlayerDrawCard.ToString());
    }

    /// <summary>
    /// If the next draw would redraw the whole hand, the reset sprite shows with the text
    /// redrawHandCardsCount + 2, so a count of 3 shows 5. Otherwise the draw sprite shows with the
    /// fixed text 5.
    /// </summary>
    private void GetCardButtonChange(BattleRound battleRound)
    {
        if (battleRound.IsDrawCardWillReDrawAll())
        {
            // Resources.Load looks the sprite up on every call, so the path must exist under a
            // Resources folder.
            GetCardButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ButtonImage/Reset");
            ResetConstText.text = (battleRound.redrawHandCardsCount + 2).ToString();
        }
        else
        {
            GetCardButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ButtonImage/DrawACard");
            isCanReDrawAll = false;
            ResetConstText.text = 5.ToString();
        }
    }

    #endregion

    #region 回合结束按钮
    /// <summary>
    /// Changes that keep the same battle stage are ignored. For the three player stages the button
    /// shows RoundOver1 and accepts clicks; for any other stage it shows RoundOver2 and is
    /// disabled.
    /// </summary>
    private void ChangeRoundOverButtonImage(object sender, EventArgs eventArgs)
    {
        BattleRoundChangeEventArgs args = eventArgs as BattleRoundChangeEventArgs;

        if (args.preValue.battleStage == args.currentValue.battleStage)
        {
            return;
        }

        if (args.currentValue.battleStage == SceneBattle.BattleStage.PlayerInAction || args.currentValue.battleStage == SceneBattle.BattleStage.PlayerDefencing
            || args.currentValue.battleStage == SceneBattle.BattleStage.PlayerActionBlocking)      
        {
            RoundOverButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ButtonImage/RoundOver1");
            RoundOverButton.enabled = true;
        }
        else
        {
            RoundOverButton.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ButtonImage/RoundOver2");
            RoundOverButton.enabled = false;
        }
    }

    #endregion

    #region 战斗结束界面

    /// <summary>
    /// Runs at battle end: it first adds this battle's card, kill and damage counts to the career's
    /// running totals and saves them, then branches on victory.
    /// </summary>
    private void OverThisGame(object sender, EventArgs eventArgs)
    {
        BattleEndSettleEvent battleEndSettleEvent = eventArgs as BattleEndSettleEvent;

        GameProperties gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(gamePropertiesAccessor.Value);

        // Only entries whose careerId matches are changed; if none matches, nothing is saved in
        // this loop.
        for (int i = 0; i < gameProperties.playerProperties.gameProgress.Count; i++)
        {
            if (gameProperties.playerProperties.gameProgress[i].careerId == careerId)
            {
                CareerGameProgress careerGameProgress = gameProperties.playerProperties.gameProgress[i];

                BattlePlayData battlePlayData;
                // Each total is the stored value plus this battle's value; 10 cards used before
                // plus 4 now stores 14.
                battlePlayData.cardUsedCount = gameProperties.playerProperties.gameProgress[i].battlePlayData.cardUsedCount + battleEndSettleEvent.battlePlayData.cardUsedCount;
                battlePlayData.monsterDefeatCount = gameProperties.playerProperties.gameProgress[i].battlePlayData.monsterDefeatCount + battleEndSettleEvent.battlePlayData.monsterDefeatCount;
                battlePlayData.damageInflictTotal = gameProperties.playerProperties.gameProgress[i].battlePlayData.damageInflictTotal + battleEndSettleEvent.battlePlayData.damageInflictTotal;


                Debug.Log("++++++battlePlayData.cardUsedCount  :" + battlePlayData.cardUsedCount);
                Debug.Log("++++++battlePlayData.monsterDefeatCount  :" + battlePlayData.monsterDefeatCount);
                Debug.Log("++++++battlePlayData.damageInflictTotal  :" + battlePlayData.damageInflictTotal);

                // The entry is copied out, changed and written back at index i, so the list holds
                // the new totals.
                careerGameProgress.battlePlayData = battlePlayData;

                gameProperties.playerProperties.gameProgress[i] = careerGameProgress;

                // Sends the updated totals for this career to the SDK.
                MonoSingleton<SDKmanager>.Instance.SaveUserData(careerId, careerGameProgress.battlePlayData.cardUsedCount, careerGameProgress.battlePlayData.monsterDefeatCount, careerGameProgress.battlePlayData.damageInflictTotal);

                // The global properties are replaced before saving, and the accessor is refreshed
                // after, so later reads see the new totals.
                Singleton<GameLocalDataInfo>.Instance.GameProperties = gameProperties;
                Singleton<QSaveSingleton>.Instance.SaveData();
                gamePropertiesAccessor.Refresh();
            }
        }


        Debug.Log("游戏结束   :" + battleEndSettleEvent.isBattleVistory);
        if (battleEndSettleEvent.isBattleVistory)
        {
            // OpenWinUI starts from the global properties, which already hold the totals saved
            // above, so both updates persist together.
            OpenWinUI(battleEndSettleEvent);

            // CloseWinUI waits 2 s, letting the win overlay show, before routing to a reward
            // panel.
            StartCoroutine(CloseWinUI(battleEndSettleEvent));


        }
        else
        {
            // On a loss, no progress or career state is written; only the stats above have been
            // saved.
            MonoSingleton<QUISingleton>.Instance.OpenPanel<GameOverUI>(ePanelType.Window);
        }


    }

    /// <summary>
    /// Shows the win overlay with a pop animation, records the completed battle, path and passed
    /// battles for this career, copies life and revive use from the event into the career state,
    /// and saves once at the end.
    /// </summary>
    private void OpenWinUI(BattleEndSettleEvent args)
    {
        WinGameUI.SetActive(true);

        // BlackBoo starts at zero scale so that WinUIAnimation can pop it in.
        BlackBoo.transform.localScale = Vector3.zero;

        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenWinUI, 1.0f);
        StartCoroutine(WinUIAnimation());

        GameProperties gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(Singleton<GameLocalDataInfo>.Instance.GameProperties);
        for (int i = 0; i < gameProperties.playerProperties.gameProgress.Count; i++)
        {
            if (gameProperties.playerProperties.gameProgress[i].careerId == careerId)
            {
                CareerGameProgress careerGameProgress = gameProperties.playerProperties.gameProgress[i];


                careerGameProgress.completeBattle.battleId = gameProperties.playerProperties.selectedBattle.battleId;
                careerGameProgress.completeBattle.subBattleIndex = gameProperties.playerProperties.selectedBattle.subBattleIndex;
                // pathID and passBattles are copied from GetCareerGameProgress(careerId) on the
                // same properties.
                careerGameProgress.pathID = gameProperties.GetCareerGameProgress(careerId).pathID;
                careerGameProgress.passBattles = gameProperties.GetCareerGameProgress(careerId).passBattles;

                //最后一关打过之后
                if (gameProperties.playerProperties.selectedBattle.battleId == "6-1")
                {
                    // The ids "6-1" and "6-2" both add the selected battle to passBattles and set
                    // isOrganicFarmRush; any other id leaves passBattles as copied.
                    careerGameProgress.passBattles.Add(gameProperties.playerProperties.selectedBattle);
                    isOrganicFarmRush = true;

                    Debug.Log("打过最后一关");

                }
                else if (gameProperties.playerProperties.selectedBattle.battleId == "6-2")
                {
                    careerGameProgress.passBattles.Add(gameProperties.playerProperties.selectedBattle);
                    isOrganicFarmRush = true;

                    Debug.Log("打过最后一关");
                }

                MonoSingleton<SDKmanager>.Instance.FinishLevel(gameProperties.GetCurCompleteBattleLevel());

                Debug.Log("++++++careerGameProgress.completeBattle.battleId  :" + careerGameProgress.completeBattle.battleId);
                Debug.Log("++++++careerGameProgress.completeBattle.subBattleIndex  :" + careerGameProgress.completeBattle.subBattleIndex);
                Debug.Log("++++++careerGameProgress.pathID  :" + careerGameProgress.pathID);


                gameProperties.playerProperties.gameProgress[i] = careerGameProgress;

            }

        }

        // A second pass over careerState, matched by the same careerId.
        for (int i = 0; i < gameProperties.playerProperties.careerState.Count; i++)
        {
            if (gameProperties.playerProperties.careerState[i].careerId == careerId)
            {
                CareerState careerState = gameProperties.playerProperties.careerState[i];

                Debug.Log("args.careerState.life  玩家的血量  :" + args.careerState.life);

                // Life and revive use come from the event's careerState, not from the stored
                // state.
                careerState.life = args.careerState.life;
                careerState.reviveHasUsed = args.careerState.reviveHasUsed;

                gameProperties.playerProperties.careerState[i] = careerState;


            }

        }

        // One save covers the changes from both loops.
        Singleton<GameLocalDataInfo>.Instance.GameProperties = gameProperties;
        Singleton<QSaveSingleton>.Instance.SaveData();
        gamePropertiesAccessor.Refresh();
    }

    /// <summary>
    /// Pops BlackBoo up to scale 1.5 over 0.2 s, then settles it to 1 over 0.1 s.
    /// </summary>
    private IEnumerator WinUIAnimation()
    {
        BlackBoo.transform.DOScale(1.5f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        BlackBoo.transform.DOScale(1f, 0.1f);
        yield return new WaitForSeconds(1.7f);
    }



    /// <summary>
    /// After 2 s, hides the win overlay and opens the next panel according to the rewards.
    /// </summary>
    private IEnumerator CloseWinUI(BattleEndSettleEvent args)
    {
        yield return new WaitForSeconds(2f);

        Debug.Log("               奖励   ：" + args.battleReward);

        Debug.Log("!!!!!是否没有奖励 ：" + args.battleReward.IsEmpty());
        Debug.Log("!!!!!是否有属性奖励 ：" + args.battleReward.HasAttributeRewards());
        Debug.Log("!!!!!是否有装备奖励 ：" + args.battleReward.HasCardOrEquipmentRewards());


        WinGameUI.SetActive(false);

        // A battle with no reward goes straight to level choice.
        if (args.battleReward.IsEmpty())
        {
            MonoSingleton<QUISingleton>.Instance.OpenPanel<ChoiceLevelUI>(ePanelType.Window);
        }
        else
        {

            // Null or empty reward lists are skipped.
            if (args.battleReward.cardGroupRewards != null)
            {
                if (args.battleReward.cardGroupRewards.Count > 0)
                {
                    foreach (int cardID in args.battleReward.cardGroupRewards)
                    {
                        // Card group and equipment ids already found in the saved properties are
                        // skipped, so only new ones reach the static lists.
                        if (!gamePropertiesAccessor.Value.FindCardGroupsRewardID(cardID))
                        {
                            cardGroupRewards.Add(cardID);
                        }
                    }
                }
            }

            if (args.battleReward.equipmentRewards != null)
            {
                if (args.battleReward.equipmentRewards.Count > 0)
                {
                    foreach (int equipID in args.battleReward.equipmentRewards)
                    {
                        if (!gamePropertiesAccessor.Value.FindEquipRewardID(equipID))
                        {
                            equipmentRewards.Add(equipID);

                        }
                    }
                }
            }

            if (args.battleReward.attributeRewards != null)
            {
                if (args.battleReward.attributeRewards.Count > 0)
                {
                    foreach (int propertiesID in args.battleReward.attributeRewards)
                    {

                        // Attribute ids are added without an ownership check.
                        attributeRewards.Add(propertiesID);

                    }
                }
            }


            // After filtering, if there are no new card groups and no new equipment,
            // PropertiesRewardsUI opens when attribute rewards exist and OrganicFarmRushUI opens
            // otherwise. If either list has entries, EquipmentRewardsUI opens as a popup. For
            // example, a reward with only an already-owned card group and one attribute goes to
            // PropertiesRewardsUI.
            if (cardGroupRewards == null || cardGroupRewards.Count == 0)
            {
                if (equipmentRewards == null || equipmentRewards.Count == 0)
                {
                    if (args.battleReward.HasAttributeRewards())
                    {
                        MonoSingleton<QUISingleton>.Instance.OpenPanel<PropertiesRewardsUI>(ePanelType.Window);
                    }
                    else
                    {
                        MonoSingleton<QUISingleton>.Instance.OpenPanel<OrganicFarmRushUI>(ePanelType.Window);
                    }
                    // Stops here so that EquipmentRewardsUI does not open as well.
                    yield break;
                }
            }
            MonoSingleton<QUISingleton>.Instance.OpenPanel<EquipmentRewardsUI>(ePanelType.Popup);
        }


    }


    #endregion


    #region 回合结束按钮
    /// <summary>
    /// Plays a sound and raises PlayerSkipAction for the battle logic to end the player's action.
    /// </summary>
    private void OnClickRoundOverButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OverRoundButton, 1.0f);


        Singleton<QEventSingleton>.Instance.RunEvent(BattleEvent.PlayerSkipAction.ToString());
    }
    #endregion

    #region 暂停界面
    /// <summary>
    /// Overshoot pop: scale goes from 0 to 1.1 in 0.1 s, down to 0.9 in 0.02 s, then to 1 in 0.01
    /// s, with each step waiting for the previous tween.
    /// </summary>
    private IEnumerator OpenPauseUI()
    {
        PauseUIBG.SetActive(true);

        PauseUIBG.transform.localScale = Vector3.zero;

        PauseUIBG.transform.DOScale(1.1f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        PauseUIBG.transform.DOScale(0.9f, 0.02f);
        yield return new WaitForSeconds(0.02f);
        PauseUIBG.transform.DOScale(1f, 0.01f);


    }

    /// <summary>
    /// Shrinks the background to 0 over 0.1 s and only then hides PauseUI, so the shrink can be
    /// seen.
    /// </summary>
    private IEnumerator ExitPauseUI()
    {
        PauseUIBG.transform.DOScale(0f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        PauseUI.SetActive(false);
    }
    /// <summary>
    /// Clears saved player data, returns to GamingUI and reports the level as failed;
    /// OnClickReturnMainUIButton does the same without clearing data.
    /// </summary>
    private void OnClickGiveUpButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2, 1.0f);
       


        Singleton<GameLocalDataInfo>.Instance.ClearPlayerData();

        MonoSingleton<QUISingleton>.Instance.OpenPanel<GamingUI>(ePanelType.Window);

        MonoSingleton<SDKmanager>.Instance.FailLevel(gamePropertiesAccessor.Value.GetCurCompleteBattleLevel(), "放弃游戏");

        Debug.Log("放弃游戏");


    }

    private void OnClickReturnMainUIButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2, 1.0f);

        MonoSingleton<QUISingleton>.Instance.OpenPanel<GamingUI>(ePanelType.Window);

        MonoSingleton<SDKmanager>.Instance.FailLevel(gamePropertiesAccessor.Value.GetCurCompleteBattleLevel(), "保存游戏");

        Debug.Log("保存并返回主菜单");
    }

    /// <summary>
    /// The first click saves onceClickHelpButton and hides the hint; every click opens the help at
    /// page 0.
    /// </summary>
    private void OnClickHelpButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2, 1.0f);

        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.HelpBtn);

        if (!Singleton<GameLocalDataInfo>.Instance.GameProperties.systemSettings.onceClickHelpButton)
        {
            GameProperties gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(Singleton<GameLocalDataInfo>.Instance.GameProperties);
            gameProperties.systemSettings.onceClickHelpButton = true;
            Singleton<GameLocalDataInfo>.Instance.GameProperties = gameProperties;
            Singleton<QSaveSingleton>.Instance.SaveData();

            HelpTipImage.SetActive(false);
        }

        HelpObj.SetActive(true);
        // Child 0 is the first page and child 1 the second, so HelpObj needs at least two
        // children.
        HelpObj.transform.GetChild(0).gameObject.SetActive(true);
        HelpObj.transform.GetChild(1).gameObject.SetActive(false);
        leftNum = 0;
        Debug.Log("帮助界面");
    }

    /// <summary>
    /// Closes the pause panel with the shrink animation.
    /// </summary>
    private void OnClickReturnButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2, 1.0f);
        StartCoroutine(ExitPauseUI());
    }

    #endregion


    #region 回合

    /// <summary>
    /// Forwards the round type carried by the event to RoundImage.
    /// </summary>
    private void ChangeRoundImage(object sender, EventArgs eventArgs)
    {
        RoundStageChangeEvent args = eventArgs as RoundStageChangeEvent;

        RoundImage(args.roundType);
    }

    /// <summary>
    /// Shows the banner, plays a sound, then runs two coroutines at once. RoundImageMove slides
    /// RoundObj in and out, with the slide-out ending at 0.2 + 0.8 + 0.2 = 1.2 s. CloseRoundImage
    /// hides the banners at that same 1.2 s.
    /// </summary>
    private void RoundImage(RoundType roundType)
    {
        OnpenRoundImage(roundType);

        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ChangeRound, 1.0f);

        StartCoroutine(RoundImageMove());
        StartCoroutine(CloseRoundImage());
    }

    private IEnumerator RoundImageMove()
    {
        // Kills the earlier slide so that a new round change restarts from the start position.
        RoundObj.transform.DOKill();

        // Starts at local x 1030, moves to x -50 in 0.2 s, to 0 in 0.03 s, holds for 0.8 s, then
        // leaves toward x -1010 in 0.2 s.
        RoundObj.transform.localPosition = new Vector3(1030, 0, 0);
        RoundObj.transform.DOMoveX(-50, 0.2f);

        yield return new WaitForSeconds(0.2f);

        RoundObj.transform.DOMoveX(0, 0.03f);

        yield return new WaitForSeconds(0.8f);

        RoundObj.transform.DOMoveX(-1010, 0.2f);
    }

    /// <summary>
    /// RoundType.None and any unlisted value show no banner.
    /// </summary>
    private void OnpenRoundImage(RoundType roundType)
    {

        switch (roundType)
        {
            case RoundType.None:
                break;
            case RoundType.AttackRound:
                AttackRound.SetActive(true);
                break;
            case RoundType.DefenceRound:
                DefenceRound.SetActive(true);
                break;
            case RoundType.EnemyRound:
                EnemyRound.SetActive(true);
                break;
            case RoundType.ReinforcementRound:
                ReinforcementRound.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hides every child, not only the banner that was shown.
    /// </summary>
    private IEnumerator CloseRoundImage()
    {
        yield return new WaitForSeconds(1.2f);

        foreach (Transform trans in RoundObj.transform)
        {
            trans.gameObject.SetActive(false);
        }
    }
    #endregion


    #region 暂停
    /// <summary>
    /// The first click saves onceClickPauseButton and stops the pulse; every click shows the pause
    /// panel with its pop and records a count event.
    /// </summary>
    private void OnClickPauseButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1, 1.0f);

        if (!Singleton<GameLocalDataInfo>.Instance.GameProperties.systemSettings.onceClickPauseButton)
        {
            GameProperties gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(Singleton<GameLocalDataInfo>.Instance.GameProperties);
            gameProperties.systemSettings.onceClickPauseButton = true;
            Singleton<GameLocalDataInfo>.Instance.GameProperties = gameProperties;
            Singleton<QSaveSingleton>.Instance.SaveData();

            // The scale reset is needed because killing the yoyo can leave the button mid-pulse.
            PauseButton.transform.DOKill();
            PauseButton.transform.localScale = Vector3.one;
        }


        PauseUI.SetActive(true);
        StartCoroutine(OpenPauseUI());

        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.PauseBtn);
    }
    #endregion




    /// <summary>
    /// Unity calls this when the application quits; it reports the current level as failed with a
    /// quit reason.
    /// </summary>
    void OnApplicationQuit()
    {
        MonoSingleton<SDKmanager>.Instance.FailLevel(gamePropertiesAccessor.Value.GetCurCompleteBattleLevel(), "强退游戏");
    }





    #region 提示界面
    /// <summary>
    /// SlideImage is only polled while the help is visible, so swipes elsewhere are ignored.
    /// </summary>
    private void Update()
    {
        if (HelpObj.activeInHierarchy)
        {
            SlideImage();
        }
    }

    /// <summary>
    /// A swipe ends on mouse-up; right swipe goes to the previous help page, left to the next or
    /// closes on the last. Zero horizontal distance does nothing. Update calls it every frame while
    /// the help pages show, to catch the press and release.
    /// </summary>
    public void SlideImage()
    {
        bool isEndMove = false;
        if (Input.GetMouseButtonDown(0))
        {
            startFingerPos = Input.mousePosition;
        }

        // A press and release in the same frame give zero distance, so nothing happens.
        if (Input.GetMouseButtonUp(0))
        {

            endFingerPos = Input.mousePosition;
            isEndMove = true;
        }
        if (isEndMove)
        {
            if (endFingerPos.x - startFingerPos.x > 0)//从左往右
            {
                Right();
            }
            else if (endFingerPos.x - startFingerPos.x < 0)//从右往左
            {
                Left();
            }
        }
    }

    /// <summary>
    /// From page 0, a left swipe shows page 1 and raises leftNum to 1; on page 1 it closes the
    /// help.
    /// </summary>
    private void Left()
    {
        if (leftNum < 1)
        {
            HelpObj.transform.GetChild(0).gameObject.SetActive(false);
            HelpObj.transform.GetChild(1).gameObject.SetActive(true);
            leftNum++;
        }
        else
        {
            HelpObj.SetActive(false);
        }
    }

    /// <summary>
    /// From page 1, a right swipe goes back to page 0; on page 0 it does nothing.
    /// </summary>
    private void Right()
    {
        if (leftNum > 0)
        {
            HelpObj.transform.GetChild(0).gameObject.SetActive(true);
            HelpObj.transform.GetChild(1).gameObject.SetActive(false);
            leftNum--;
        }
    }

    /// <summary>
    /// Closes the help without resetting leftNum; OnClickHelpButton resets it on the next open.
    /// </summary>
    public void OnClickHelpUI()
    {
        HelpObj.SetActive(false);
    }

    #endregion


}
