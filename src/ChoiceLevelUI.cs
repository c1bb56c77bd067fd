/*
 * Builds the level-selection map from the saved career progress and records which level the player
 * picks. Init finds each stage object by name and groups the objects into four route lists. Each
 * route list is paired with a name list from LevelName, so a battle id such as "3-2" can be turned
 * into a route and a position in it. Enter reloads the save, blanks every segment and button, then
 * EnterUI fills in what is already cleared and animates the next playable step. The three
 * ClickLevelButton handlers store the chosen route, battle id and sub-battle index in the shared
 * GameProperties, and the last of them saves and opens CombatUI.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoiceLevelUI : QUIPanel
{
    //读取相应的配置文件
    int careeid;
    /// <summary>
    /// Routes chosen for this career; once a final stage is passed, EnterUI hands each one to
    /// PassAllLevel.
    /// </summary>
    List<int> pathID;
    /// <summary>
    /// Furthest battle and sub-battle reached; EnterUI draws progress from it when passBattles
    /// holds no 6-1 or 6-2.
    /// </summary>
    BattleSelector completeBattle;
    //关卡通关进度
    List<BattleSelector> passBattles;

    private Button ReturnButton;

    //1
    GameObject level1;
    //1-2
    GameObject level2_1;
    //1-3
    GameObject level3_1;
    //1-4
    GameObject level4_1;
    //1-5
    GameObject level5_1;

    //2-2
    GameObject level2_2;
    //3-2
    GameObject level3_2;
    //4-2
    GameObject level4_2;
    //5-3
    GameObject level5_3;
    GameObject level5_4;

    //2-3
    GameObject level2_3;
    //3-3
    GameObject level3_3;
    //4-3
    GameObject level4_3;
    //5-2
    GameObject level5_2;

    //6-1
    GameObject level6_1;

    //6-2
    GameObject level6_2;

    //所有关卡的列表
    List<GameObject> AllLevelList;
    /// <summary>
    /// Same as AllLevelList without 6-1 and 6-2, so HideUI resets segment images only on those
    /// fourteen stages.
    /// </summary>
    List<GameObject> HaveImageSmallLevel;

    //宝箱开启的图片路径
    string boxOpenImagePath = "Image/LevelUI/BoxOpen";

    /// <summary>
    /// Each route list holds five stage objects in the same order as its LevelName list, so an
    /// index found in the name list addresses the same stage here. Several objects sit in two
    /// routes: 2-2, 3-2 and 4-2 in Three and Four, 6-1 in One and Three, and 6-2 in Two and Four.
    /// </summary>
    List<GameObject> OneList; 
    List<GameObject> TwoList;
    List<GameObject> ThreeList;
    List<GameObject> FourList;

    /// <summary>
    /// AllList holds these in the order One, Two, Three, Four, and every lookup below returns the
    /// first match in that order.
    /// </summary>
    ListName_Obj One;
    ListName_Obj Two;
    ListName_Obj Three;
    ListName_Obj Four;

    List<ListName_Obj> AllList;


    /// <summary>
    /// Working copy rebuilt in Enter; the click handlers change it and
    /// ClickLevelButtonGetsubBattleIndex hands it to GameLocalDataInfo before saving.
    /// </summary>
    GameProperties GameProperties;

    private GameState.GamePropertiesAccessor gamePropertiesAccessor;

    /// <summary>
    /// Last clicked selection, used only for logging; the stored values go through GameProperties.
    /// </summary>
    string thisBattleId;
    int thisSubBattleIndex;
    int thisPathID;


    /// <summary>
    /// The object names must match the hierarchy. InitLevelList needs these fields filled first,
    /// and InitListName_Obj needs the route lists that InitLevelList builds.
    /// </summary>
    public override void Init()
    {
        gamePropertiesAccessor=MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
        careeid = gamePropertiesAccessor.Value.GetSelectedCareerId();        

        ReturnButton = GetGo<Button>("ReturnButton");
        AddEventOnBtn(ReturnButton, OnClickReturnButton);
        level1 = GetGo("1");

        level2_1 = GetGo("2-1");
        level3_1 = GetGo("3-1");
        level4_1 = GetGo("4-1");
        level5_1 = GetGo("5-1");

        level2_2 = GetGo("2-2");
        level3_2 = GetGo("3-2");
        level4_2 = GetGo("4-2");
        level5_3 = GetGo("5-3");
        level5_4 = GetGo("5-4");

        level2_3 = GetGo("2-3");
        level3_3 = GetGo("3-3");
        level4_3 = GetGo("4-3");
        level5_2 = GetGo("5-2");

        level6_1 = GetGo("6-1");
        level6_2 = GetGo("6-2");

        InitLevelList();
        InitListName_Obj();
    }

    public override void Enter()
    {
        base.Enter();

        CombatUI.isOpenLevelCutToCombatUI = false;
        //读取存档
        gamePropertiesAccessor.Refresh();
        // GameProperties is rebuilt from the refreshed accessor on every Enter, so a selection
        // left unsaved from an earlier visit is replaced.
        this.GameProperties = UpdateGamePropertiesScr.UpdateGameProperties(MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor.Value);

        // The map is blanked before EnterUI, so each visit redraws it from empty rather than on
        // top of the previous fill state.
        HideUI();

        pathID = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor.Value.GetCareerGameProgress(careeid).pathID;

        completeBattle = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor.Value.GetCareerGameProgress(careeid).completeBattle;

        // Passed battles come from GameLocalDataInfo, not from the accessor used for pathID and
        // completeBattle.
        passBattles = Singleton<GameLocalDataInfo>.Instance.GameProperties.GetCareerGameProgress(careeid).passBattles;

        Debug.Log("--------completeBattle.battleId  :" + completeBattle.battleId+"------------completeBattle.subBattleIndex :"+completeBattle.subBattleIndex);


        EnterUI();

        

    }
    public override void Exit()
    {
        base.Exit();

    }
    public override void End()
    {

    }



    private void InitLevelList()
    {
        AllLevelList = new List<GameObject>() {level1 ,level2_1 ,level2_2 ,level2_3 ,level3_1 ,level3_2
            ,level3_3 ,level4_1 ,level4_2 ,level4_3 ,level5_1 ,level5_2 ,level5_3 ,level5_4,level6_1,level6_2};

        HaveImageSmallLevel = new List<GameObject>()
        {
            level1,level2_1,level2_2,level2_3,level3_1,level3_2
            ,level3_3,level4_1,level4_2,level4_3,level5_1,level5_2,level5_3,level5_4
        };

        OneList = new List<GameObject>()
        { level2_1, level3_1, level4_1, level5_1, level6_1};
        ThreeList = new List<GameObject>()
        { level2_2, level3_2, level4_2, level5_3 ,level6_1};

        FourList = new List<GameObject>()
        { level2_2, level3_2, level4_2, level5_4,level6_2 };

        TwoList = new List<GameObject>()
        { level2_3, level3_3, level4_3, level5_2  ,level6_2};
    }

    private void InitListName_Obj()
    {
        One = new ListName_Obj()
        {
            pathID = 1,
            nameList = LevelName.OneList,
            objList = OneList
        };

        Two = new ListName_Obj()
        {
            pathID = 2,
            nameList = LevelName.TwoList,
            objList = TwoList

        };
        Three = new ListName_Obj()
        {
            pathID = 3,
            nameList = LevelName.ThreeList,
            objList = ThreeList
        };

        Four = new ListName_Obj()
        {
            pathID = 4,
            nameList = LevelName.FourList,
            objList = FourList
        };
        AllList = new List<ListName_Obj>()
        { One,Two,Three,Four};
    }


    private void EnterUI()
    {
        // Reaches the fifth object of route two (level6_2) and its grandchild, the same path
        // PassAllLevel uses for the final chest sprites.
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!   " + FormIDReturnObjList(2)[4].transform + "             " + FormIDReturnObjList(2)[4].transform.GetChild(0) + "           " + FormIDReturnObjList(2)[4].transform.GetChild(0).GetChild(1));

        // If any passed battle is 6-1 or 6-2, every chosen route is drawn as finished and the
        // normal progress drawing is skipped.
        if (passBattles != null && passBattles.Count != 0)
        {
            foreach (var passLevel in passBattles)
            {
                
                if (passLevel.battleId == "6-1" || passLevel.battleId == "6-2")
                {
                    foreach (var pathid in pathID)
                    {              
                        PassAllLevel(pathid);
                    }

                    return;
                }

            }
        }
        //UI显示
        string battleID = completeBattle.battleId;
        int completeSubBattleIndex = completeBattle.subBattleIndex;

        if (battleID == "1")
        {
            // Segments before the completed count are filled. For example, a count of 3 fills
            // indexes 0 to 2, and OpenNextLevel(level1, 4) then animates index 3.
            for (int i = 0; i < completeSubBattleIndex; i++)
            {
                level1.transform.GetChild(i).GetComponent<Image>().fillAmount = 1;
            }

            //未完成关卡
            if (completeSubBattleIndex < 5)
            {
                OpenNextLevel(level1, completeSubBattleIndex + 1);

            }
            //完成关卡
            else
            {
                // At 5 the fifth child is the chest: its image is shown with the open sprite, and
                // the first segment of each of the three stage-2 branches opens.
                level1.transform.GetChild(4).GetComponent<Image>().enabled = true;
                level1.transform.GetChild(4).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);
                OpenNextLevel(level2_1, 1);
                OpenNextLevel(level2_2, 1);
                OpenNextLevel(level2_3, 1);

            }
        }

        else if (ReturnListID(battleID) < ReturnObjList(battleID).Count - 1)
        {
            //完成关卡
            BattleIdMoreThanOne(battleID, completeSubBattleIndex);

        }
    }

    private void HideUI()
    {
        //1完成不显示
        foreach (var smallLevel in AllLevelList)
        {
            HideSmallLevelButton(smallLevel);
        }
        foreach (var level in HaveImageSmallLevel)
        {
            HideLevelImage(level);
        }
    }

    //隐藏小关卡按钮
    private void HideSmallLevelButton(GameObject smallLevel)
    {
        // Each segment's first child is its button; it is emptied and hidden so that ButtonShow
        // can grow it back from zero.
        foreach (Transform child in smallLevel.transform)
        {
            child.GetChild(0).GetComponent<Image>().fillAmount = 0;
            child.GetChild(0).gameObject.SetActive(false);
        }
    }

    //隐藏图片
    private void HideLevelImage(GameObject level)
    {

        foreach (Transform child in level.transform)
        {
            // A child whose sprite is named "Over" has its image disabled and ends the loop, so
            // children before it are emptied and children after it keep their fill.
            if (child.GetComponent<Image>().sprite.name == "Over")
            {
                child.GetComponent<Image>().enabled = false;
                break;
            }
            child.GetComponent<Image>().fillAmount = 0;
        }
    }

    //完成关卡1
    private void LevelComplete()
    {
        // Any battle after stage 1 implies stage 1 is finished, so segments 0 to 3 are filled and
        // the chest is opened unconditionally.
        int index;
        for (index = 0; index < 4; index++)
        {
            level1.transform.GetChild(index).GetComponent<Image>().fillAmount = 1;
        }
        level1.transform.GetChild(4).GetComponent<Image>().enabled = true;
        level1.transform.GetChild(4).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);
    }



    //再行动第二关
    private void OpenNextLevel(GameObject level, int nextChildIndex)
    {
        // nextChildIndex is one-based. The segment at nextChildIndex - 1 fills over one second
        // while ButtonShow waits the same second before revealing its button.
        Debug.Log(nextChildIndex);
        //显示未完成部分
        level.transform.GetChild(nextChildIndex - 1).GetComponent<Image>().DOFillAmount(1, 1).SetEase(Ease.InQuad);

        //出现按钮
        StartCoroutine(ButtonShow(level, nextChildIndex - 1));

    }

    /// <summary>
    /// Receives the zero-based segment index; the one-second wait times the sound and button reveal
    /// to the end of the segment fill.
    /// </summary>
    IEnumerator ButtonShow(GameObject level, int nextChildIndex)
    {
        yield return new WaitForSeconds(1);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ChoiceLevel);
        level.transform.GetChild(nextChildIndex).GetChild(0).gameObject.SetActive(true);
        level.transform.GetChild(nextChildIndex).GetChild(0).GetComponent<Image>().DOFillAmount(1, 0.5f).SetEase(Ease.OutQuart);

    }

    private void BattleIdMoreThanOne(string battleId, int subBattleIndex)
    {
        //完成关卡1
        LevelComplete();
        // 5 is the not-found value of ReturnListID; in that case nothing beyond stage 1 is drawn.
        if (ReturnListID(battleId) >= 5 || ReturnObjList(battleId) == null)
        {
            Debug.LogError("ReturnList出错");
            return;
        }

        // Index 4 is the 6-x stage, which has no following stage to open.
        if (ReturnListID(battleId) < 4)
        {           
            //进行其他开启操作
            LessThanMaxLevel(battleId, subBattleIndex);
        }
      
      

    }

    /// <summary>
    /// The chests of level 1 and of the route's first three stages get the open sprite; the fourth
    /// stage is not touched. The 6-x stage shows one open chest when PlayerPassLevelNum is below 2,
    /// and two otherwise. This runs once per chosen route, so shared stages are set more than once.
    /// </summary>
    private void PassAllLevel(int pathID)
    {
        level1.transform.GetChild(4).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);

        for (int i = 0; i < 3; i++)
        {
            Debug.Log("   pathID  " + pathID);

            FormIDReturnObjList(pathID)[i].transform.GetChild(4).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);

        }
        int passLevelNum = Singleton<GameLocalDataInfo>.Instance.GameProperties.PlayerPassLevelNum(pathID);
        if (passLevelNum < 2)
        {
            FormIDReturnObjList(pathID)[4].transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);
        }
        else
        {
            FormIDReturnObjList(pathID)[4].transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);
            FormIDReturnObjList(pathID)[4].transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);
        }
       
        OpenNextLevel(level1, 1);
    }


    private void LessThanMaxLevel(string battleId, int subBattleIndex)
    {

        //小关卡没满且目前的第四关
        if (battleId == "4-2" && subBattleIndex == 5)
        {
            //开启4-2
            OpenPassLevel(battleId, subBattleIndex, ReturnListID(battleId) + 1);

            OpenNextLevel(level5_3, 1);
            OpenNextLevel(level5_4, 1);
            return;

        }

        //小关卡没满
        if (subBattleIndex < ReturnObjList(battleId)[ReturnListID(battleId)].transform.childCount)
        {
            //小关卡+1
            OpenPassLevel(battleId, subBattleIndex, ReturnListID(battleId));
            OpenNextLevel(ReturnObjList(battleId)[ReturnListID(battleId)], subBattleIndex + 1);
        }
        //小关卡满了
        else
        {
            OpenPassLevel(battleId, subBattleIndex, ReturnListID(battleId) + 1);
            OpenNextLevel(ReturnObjList(battleId)[ReturnListID(battleId) + 1], 1);
        }
    }



    /// <summary>
    /// Fills every stage before objLevelIndex in the battle's route, then the first subBattleIndex
    /// segments of the battle's own stage. A stage with more than four children treats its last
    /// child as a chest.
    /// </summary>
    private void OpenPassLevel(string battleId, int subBattleIndex, int objLevelIndex)
    {

        for (int i = 0; i < objLevelIndex; i++)
        {
            //如果生成小关卡的块数大于4
            //大于4表示生成的第5个位置是宝箱，上面有图片的盖住 ，得把图片显示出来
            if (ReturnObjList(battleId)[i].transform.childCount > 4)
            {
                for (int v = 0; v < ReturnObjList(battleId)[i].transform.childCount - 1; v++)
                {
                    ReturnObjList(battleId)[i].transform.GetChild(v).GetComponent<Image>().fillAmount = 1;
                }
                ReturnObjList(battleId)[i].transform.GetChild(ReturnObjList(battleId)[i].transform.childCount - 1).GetComponent<Image>().enabled = true;
                ReturnObjList(battleId)[i].transform.GetChild(ReturnObjList(battleId)[i].transform.childCount - 1).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>(boxOpenImagePath);
            }
            //生成宝箱在最后一个场景
            else
            {
                for (int v = 0; v < ReturnObjList(battleId)[i].transform.childCount; v++)
                {
                    ReturnObjList(battleId)[i].transform.GetChild(v).GetComponent<Image>().fillAmount = 1;
                }
            }
        }
        for (int i = 0; i < subBattleIndex; i++)
        {
            ReturnObjList(battleId)[ReturnListID(battleId)].transform.GetChild(i).GetComponent<Image>().fillAmount = 1;
        }


    }
    /// <summary>
    /// Returns null when pathID is not 1 to 4.
    /// </summary>
    List<GameObject> FormIDReturnObjList(int pathID)
    {

        foreach (var nameObj in AllList)
        {

            if (nameObj.pathID == pathID)
            {
                return nameObj.objList;

            }
        }

        return null;

    }


    /// <summary>
    /// For ids listed in two routes, this returns the earlier route in AllList, so Four is never
    /// returned.
    /// </summary>
    List<GameObject> ReturnObjList(string battleId)
    {

        foreach (var nameObj in AllList)
        {

            if (nameObj.nameList.Contains(battleId))
            {
                return nameObj.objList;

            }
        }

        return null;
    }

    /// <summary>
    /// Returns 5 when the id is in no route; callers treat 5 as not found.
    /// </summary>
    int ReturnListID(string battleId)
    {

        foreach (var nameObj in AllList)
        {

            if (nameObj.nameList.Contains(battleId))
            {
                Debug.Log("5-1在列表中的Index  :" + nameObj.nameList.IndexOf(battleId));
                return nameObj.nameList.IndexOf(battleId);

            }

        }

        return 5;
    }

    int ReutrnPathID(ListName_Obj listName_Obj)
    {
        return listName_Obj.pathID;
    }

    //用户选择了哪条路线
    public void ClickLevelButtonGetpathID(int pathID)
    {
        thisPathID = pathID;

        CareerGameProgress progress = this.GameProperties.GetCareerGameProgress(careeid);


        // The route is added only if the accessor's properties do not list it yet. The progress is
        // then copied back over every gameProgress entry for this career in the working copy.
        if (!gamePropertiesAccessor.Value.ThisIDIsInPathIDList(pathID))
        {
            progress.pathID.Add(pathID);

        }

        for (int i = 0; i < this.GameProperties.playerProperties.gameProgress.Count; i++)
        {
            if (this.GameProperties.playerProperties.gameProgress[i].careerId == careeid)
            {
                this.GameProperties.playerProperties.gameProgress[i] = progress;
            }
        }

        Debug.Log("battleId:" + thisBattleId + " ------  subBattleIndex:" + thisSubBattleIndex+ " ------  pathID:"+ thisPathID);
    }


    /// <summary>
    /// Changes only the working copy; nothing is saved until ClickLevelButtonGetsubBattleIndex
    /// runs.
    /// </summary>
    public void ClickLevelButtonGetbattleId(string battleId)
    {
        this.thisBattleId = battleId;
        this.GameProperties.playerProperties.selectedBattle.battleId = battleId;


    }
    /// <summary>
    /// Publishes the working copy, saves and refreshes the accessor before opening CombatUI. The
    /// route and battle id from the other handlers are stored only if those handlers ran before
    /// this one.
    /// </summary>
    public void ClickLevelButtonGetsubBattleIndex(int subBattleIndex)
    {
        thisSubBattleIndex = subBattleIndex;
        this.GameProperties.playerProperties.selectedBattle.subBattleIndex = subBattleIndex;

        Singleton<GameLocalDataInfo>.Instance.GameProperties = this.GameProperties;

        Debug.Log("     ##大关卡id      ：" + this.GameProperties.playerProperties.selectedBattle.battleId);
        Debug.Log("     ##小关卡id      ：" + this.GameProperties.playerProperties.selectedBattle.subBattleIndex);
        //存档
        Singleton<QSaveSingleton>.Instance.SaveData();
        MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor.Refresh();      
        //进入CombatUI界面
        MonoSingleton<QUISingleton>.Instance.OpenPanel<CombatUI>(ePanelType.Window);

    }

    private void OnClickReturnButton()
    {
        //播放热键点击音效
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);

        // Returns to EquipUI or GamingUI depending on the static flag in GameLocalDataInfo.
        if (GameLocalDataInfo.isOpenEquipUI)
        {
            //打开EquipUI界面
            MonoSingleton<QUISingleton>.Instance.OpenPanel<EquipUI>(ePanelType.Window);
        }
        else
        {
            //打开GamingUI界面
            MonoSingleton<QUISingleton>.Instance.OpenPanel<GamingUI>(ePanelType.Window);
        }

    }
}

/// <summary>
/// Battle ids per route, indexed the same way as the route object lists in ChoiceLevelUI, so an
/// index found here addresses the matching stage object.
/// </summary>
public class LevelName
{
    public static List<string> OneList = new List<string>() { "2-1", "3-1", "4-1", "5-1","6-1" };
    public static List<string> ThreeList = new List<string>() { "2-2", "3-2", "4-2", "5-3","6-1" };

    public static List<string> FourList = new List<string>() { "2-2", "3-2", "4-2", "5-4","6-2" };
    public static List<string> TwoList = new List<string>() { "2-3", "3-3", "4-3", "5-2" ,"6-2"};
}
