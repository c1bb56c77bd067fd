/*
 * Panel that offers three randomly drawn attribute rewards and saves the one the player picks.
 * Enter copies CombatUI.attributeRewards into GetPPRewardID, and RandomGetPPRewardID cuts that
 * list down to three ids. Those ids, by index, set the card sprites and feed the three click
 * handlers. A click raises its card, shows the description and stores the id in PPRewardID.
 * GoButton appears only after a click; it adds the id to the selected career's progress, saves and
 * opens ChoiceLevelUI.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PropertiesRewardsUI : QUIPanel
{
    private PropertiesReader PropertiesReader;
    private GameState.GamePropertiesAccessor gamePropertiesAccessor;
    private GameState.GameAssetsAccessor gameAssets;
    private GameProperties gameProperties;
    private int careeid = 0; //当前玩家的历程ID
    private List<Transform> RewardsParent; //奖励选项卡放置父类
    private Button Rewards1; //奖励选项1
    private Button Rewards2; //奖励选项2
    private Button Rewards3; //奖励选项3
    private Button GoButton; //前往下一关选项
    private Image Rewards1Image; //奖励卡1图，暂时备用
    private Image Rewards2Image; //奖励卡2图
    private Image Rewards3Image; //奖励卡3图
   
    /// <summary>
    /// Base local Y for each card, by index. A selected card moves 100 above its value, for example
    /// from 280 to 380 for the first card.
    /// </summary>
    float[] RewardsYPos = new float[]{280, 150, -350}; //三个选项卡Y位置备用
    private List<int> GetPPRewardID = new List<int>(); //获得的PP属性奖励ID
    private int PPRewardID; //获得的PPRewardID
    public override void Init()
    {
        PropertiesReader = new PropertiesReader(Singleton<GameDateLoad>.Instance._dicAllWords);
        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
		gameAssets = MonoSingleton<TestGameController>.Instance.GetGameState.gameAssetsAccessor;
        // careeid is read once in Init, not again in Enter.
        careeid = gamePropertiesAccessor.Value.GetSelectedCareerId ();
        Rewards1 = GetGo<Button>("Rewards1");
        Rewards2 = GetGo<Button>("Rewards2");
        Rewards3 = GetGo<Button>("Rewards3");
        RewardsParent = new List<Transform>() {Rewards1.transform, Rewards2.transform, Rewards3.transform};
        // Child 0 of each card is its image, and child 1 is its detail panel, whose child 0 holds
        // the description Text. The other methods rely on this layout.
        Rewards1Image = Rewards1.transform.GetChild(0).GetComponent<Image>();
        Rewards2Image = Rewards2.transform.GetChild(0).GetComponent<Image>();
        Rewards3Image = Rewards3.transform.GetChild(0).GetComponent<Image>();
        GoButton = GetGo<Button>("GoButton");
        AddEventOnBtn(Rewards1, OnClickRewards1);
        AddEventOnBtn(Rewards2, OnClickRewards2);
        AddEventOnBtn(Rewards3, OnClickRewards3);
        AddEventOnBtn(GoButton, OnClickGoButton);
    }

    public override void Enter()
    {
        base.Enter();
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenPaper);
        // The chosen id goes back to 0 on each entry, until a card is clicked.
        PPRewardID = 0;
        // Ids are appended to whatever the list already holds; Exit is what empties it between
        // visits.
        foreach (var id in CombatUI.attributeRewards)
        {
            GetPPRewardID.Add(id);
        }
        
        RandomGetPPRewardID(); //随机属性奖励ID
        SetPPRewardsImage(); //设置属性奖励图片
        HideAllDetailsImage(); //默认关闭所有细节图
        GoButton.gameObject.SetActive(false); //默认关闭前往按钮
    }
    /// <summary> 随机属性奖励ID </summary>
    private void RandomGetPPRewardID()
    {
        List<int> newRewardsID = new List<int>();
        // Draws without replacement, since each pick is removed from the source, so no id repeats.
        // The source needs at least three entries, because Random.Range(0, 0) returns 0 and
        // indexing an empty list throws.
        for (int i = 0; i < 3; i++) //随机选择三张卡
        {
            int index = Random.Range(0, GetPPRewardID.Count);
            newRewardsID.Add( GetPPRewardID[index]);
            GetPPRewardID.RemoveAt(index);
        }
        // The ids left over are discarded, and the list now holds exactly the three picks, in the
        // same order as RewardsParent.
        GetPPRewardID.Clear();
        GetPPRewardID = newRewardsID;
    }

    public override void Exit()
    {
        base.Exit();
        // Positions are set directly, which undoes the 100-unit raise of a selected card without a
        // tween.
        Rewards1.transform.localPosition = new Vector3(Rewards1.transform.localPosition.x, RewardsYPos[0], 0);
        Rewards2.transform.localPosition = new Vector3(Rewards2.transform.localPosition.x, RewardsYPos[1], 0);
        Rewards3.transform.localPosition = new Vector3(Rewards3.transform.localPosition.x, RewardsYPos[2], 0);
        GetPPRewardID.Clear();
    }

    public override void End()
    {
    }
    /// <summary> 设置属性奖励图片</summary>
    private void SetPPRewardsImage()
    {
        for (int i = 0; i < RewardsParent.Count; i++)
        {
            // The sprite path is built from the id; for example, id 7 loads
            // Image/PropertiesRewardsUI/PPReward_7 from Resources.
            RewardsParent[i].GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/PropertiesRewardsUI/PPReward_" + GetPPRewardID[i]);
        }
    }
    /// <summary> 默认关闭所有细节图 </summary>
    private void HideAllDetailsImage()
    {
        for (int i = 0; i < RewardsParent.Count; i++)
        {
            RewardsParent[i].GetChild(1).gameObject.SetActive(false);
        }
    }
    /// <summary> 开启一个细节图 </summary>
    private void OpenDetailsImage(Transform transform, int id)
    {
        transform.GetChild(1).gameObject.SetActive(true);
        // The description is looked up through PropertiesReader by reward id.
        transform.GetChild(1).GetChild(0).GetComponent<Text>().text = PropertiesReader.GetAttributeRewardPropertiesById(id).description;
    }
    
    private void OnClickRewards1()
    {
        RecoverAllRewards();
        // The other cards tween back to their base Y, then this card rises by 100 over 0.2
        // seconds.
        Rewards1.transform.DOLocalMoveY(RewardsYPos[0] + 100, 0.2f);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickGetCardButton);
        OpenDetailsImage(Rewards1.transform, GetPPRewardID[0]);
        PPRewardID = GetPPRewardID[0];
        GoButton.gameObject.SetActive(true);
    }
    private void OnClickRewards2()
    {
        RecoverAllRewards();
        RecoverAllRewards();
        Rewards2.transform.DOLocalMoveY(RewardsYPos[1] + 100, 0.2f);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickGetCardButton);
        OpenDetailsImage(Rewards2.transform, GetPPRewardID[1]);
        PPRewardID = GetPPRewardID[1];
        GoButton.gameObject.SetActive(true);
    }
    private void OnClickRewards3()
    {
        RecoverAllRewards();
        RecoverAllRewards();
        Rewards3.transform.DOLocalMoveY(RewardsYPos[2] + 100, 0.2f);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickGetCardButton);
        OpenDetailsImage(Rewards3.transform, GetPPRewardID[2]);
        PPRewardID = GetPPRewardID[2];
        GoButton.gameObject.SetActive(true);
    }
    /// <summary> 返回历程界面 </summary>
    private void OnClickGoButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        // The result of UpdateGameProperties is edited below and then assigned to
        // GameLocalDataInfo before saving.
        gameProperties = UpdateGamePropertiesScr.UpdateGameProperties(gamePropertiesAccessor.Value);
        for (int i = 0; i < gameProperties.playerProperties.gameProgress.Count; i++)
        {
            if (gameProperties.playerProperties.gameProgress[i].careerId == careeid)
            {
                // The matching entry is read out, given the reward and written back at the same
                // index. If more than one entry matches careeid, every one of them gets the
                // reward.
                var playerCareer = gameProperties.playerProperties.gameProgress[i];
                playerCareer.ownedAttributeRewards.Add(PPRewardID);
                gameProperties.playerProperties.gameProgress[i] = playerCareer;
                // Every reward the career owns is reported to the SDK and logged, not only the one
                // just added.
                foreach (var reward in playerCareer.ownedAttributeRewards)
                {
                    MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.Properties , reward.ToString());
                    Debug.Log("玩家拥有的属性奖励" + "  :" + reward);
                }
            }
        }
        Singleton<GameLocalDataInfo>.Instance.GameProperties = gameProperties;
        // UpdateFirstCareerLife(1) runs on the newly stored properties before SaveData writes
        // them.
        Singleton<GameLocalDataInfo>.Instance.GameProperties.UpdateFirstCareerLife(1);
		Singleton<QSaveSingleton>.Instance.SaveData();
		// Refresh runs after saving, so readers of gamePropertiesAccessor see the updated data.
		gamePropertiesAccessor.Refresh();
        MonoSingleton<QUISingleton>.Instance.OpenPanel<ChoiceLevelUI>(ePanelType.Window);
    }
    
    /// <summary>重新设置所有卡牌位置</summary>
    private void RecoverAllRewards()
    {
        for (int i = 0; i < RewardsParent.Count; i++)
        {
            RewardsParent[i].DOLocalMoveY(RewardsYPos[i], 0.2f);
            HideAllDetailsImage();
        }
    }
}
