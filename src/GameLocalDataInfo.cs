/*
 * Holds the game's in-memory GameProperties and resets the run of one career. InitData receives
 * the loaded save record and takes its properties, or the defaults when there is no record.
 * ClearPlayerData gets the selected career id through the game controller's accessor and rebuilds
 * that career's progress, deck and life state in the object returned by UpdateGameProperties. It
 * then stores that object back, saves all caches and refreshes the accessor. ThisGameLocalData is
 * the serializable wrapper that carries GameProperties to and from storage.
 */
using UnityEngine;

//游戏本地数据
public class GameLocalDataInfo : Singleton<GameLocalDataInfo>
{
    public GameProperties GameProperties;
    //声明一个职业缓存
    int careeid;

    /// <summary>
    /// Taken from the game controller on each ClearPlayerData call; the same accessor is refreshed
    /// at the end of that call.
    /// </summary>
    GameState.GamePropertiesAccessor gamePropertiesAccessor;




    GameLocalDataInfo()
	{
	}
    //初始化
    public void InitData(ThisGameLocalData data)
    {
        // QIOHelper.GetData returns null when nothing has been saved, so a first run starts from
        // GameProperties.GetDefault().
        if (data == null)
        {
            this.GameProperties = GameProperties.GetDefault();
        }
        else
        {
            this.GameProperties = data.GameProperties;
        }
    }

    public void ClearPlayerData()
    {
        //清楚所有现有战斗和获得的卡牌数据
        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
        //存储职业id，用于后续循环对比
        careeid = gamePropertiesAccessor.Value.GetSelectedCareerId();


        // All edits below go into the object returned here, which replaces GameProperties at the
        // end.
        GameProperties dataContainer = UpdateGamePropertiesScr.UpdateGameProperties(this.GameProperties);
        //玩家数据重置
        for (int i = 0; i < dataContainer.playerProperties.gameProgress.Count; i++)
        {
            //对战斗数据获取
            if (dataContainer.playerProperties.gameProgress[i].careerId == careeid)
            {
                //重置战斗数据
                CareerGameProgress _CareerGameProgress = new CareerGameProgress
                {
                    careerId = careeid,                   
                    pathID = dataContainer.playerProperties.gameProgress[i].pathID,                           
                    //pathID 不变更
                    //重置玩家选中的战斗

                    completeBattle = new BattleSelector {
                        battleId = "1",
                        subBattleIndex = 0,
                    },
                     passBattles = dataContainer.playerProperties.gameProgress[i].passBattles,
                    ownedCardGroups = dataContainer.playerProperties.gameProgress[i].ownedCardGroups,
                    ownedEquipments = dataContainer.playerProperties.gameProgress[i].ownedEquipments,
                    //重置属性点
                    ownedAttributeRewards = new System.Collections.Generic.List<int>(),
                    //重置临时数据
                    battlePlayData = new BattlePlayData
                    {
                        cardUsedCount = 0,
                        monsterDefeatCount = 0,
                        damageInflictTotal = 0,
                    }
                };
                // Every progress entry whose careerId matches is replaced. pathID, passBattles,
                // owned card groups and equipment carry over. The completed battle goes back to
                // battle "1", index 0, attribute rewards become empty and the run counters start
                // at zero.
                dataContainer.playerProperties.gameProgress[i] = _CareerGameProgress;
                // The selected battle is reset only when some progress entry matches the career;
                // if none matches, it keeps its old value.
                dataContainer.playerProperties.selectedBattle = new BattleSelector
                    {
                        battleId = "1",
                        subBattleIndex = 0,
                    };
                
            } 
        }
        //重置卡牌数据
        for (int i = 0; i < dataContainer.playerProperties.decks.Count; i++)
        {
            if (dataContainer.playerProperties.decks[i].careerId == careeid)
            {
                // The deck is rebuilt from fixed group numbers rather than copied, so any deck
                // changes for this career are dropped.
                CareerDeck _CareerDeck = new CareerDeck
                {
                    careerId = careeid,
                    baseGroup = 10,
                    giftGroup = 1,
                    primaryHandGroup = 2,
                    secondaryHandGroup = 3,
                    decoration = 0,
                    armor = 0,
                    goods = 0,
                };
                dataContainer.playerProperties.decks[i] = _CareerDeck;
            }
        }

        //重置角色数值状态
        for (int i = 0; i < dataContainer.playerProperties.careerState.Count; i++)
        {

            // Life goes back to 20 and the revive flag is cleared for the matching career; other
            // careers keep their state.
            if (dataContainer.playerProperties.careerState[i].careerId == careeid)
            {
                //生命数重置
                CareerState _CareerState = new CareerState
                {
                    careerId = careeid,
                    life = 20,
                    reviveHasUsed = false,//复活数据
                };
                dataContainer.playerProperties.careerState[i] = _CareerState;
            }
        }

        // Must be assigned before SaveData, because ThisGameLocalDataUser.Save reads
        // GameProperties from this singleton when it writes.
        Singleton<GameLocalDataInfo>.Instance.GameProperties = dataContainer;
        //保存游戏本地数据
        Singleton<QSaveSingleton>.Instance.SaveData();
        // Runs after the save, so the accessor is refreshed only once the reset data is stored.
        gamePropertiesAccessor.Refresh();

    }

    /// <summary>
    /// Static flag outside GameProperties, so it is not part of the saved data.
    /// </summary>
    public static bool isOpenEquipUI = false;
}

/// <summary>
/// Wrapper that holds only GameProperties, which is all that gets written; the second constructor
/// takes it from a GameLocalDataInfo.
/// </summary>
[System.Serializable]
public class ThisGameLocalData
{
    public GameProperties GameProperties;
    public ThisGameLocalData()
    {
    }

    public ThisGameLocalData(GameLocalDataInfo gameLocalDataInfo)
    {
        this.GameProperties = gameLocalDataInfo.GameProperties;
    }
}
