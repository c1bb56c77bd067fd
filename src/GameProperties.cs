/*
 * Serializable save data made of system settings and player progress, with defaults for a new game
 * and lookups keyed by career id. Lookups scan the player lists and throw when the career is
 * missing. The Find and path methods always use the selected career. Life and action totals add
 * the career's base values from the game tables to bonuses from the deck's equipped items and from
 * owned attribute rewards. These totals therefore need the assets accessor and matching entries in
 * both the deck and progress lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct GameProperties{
    public SystemSettings systemSettings;
    public PlayerProperties playerProperties;

    /// <summary>
    /// A new game owns only career 1, with card groups 1 to 5 and 20 life. All three equipment
    /// slots are empty, and battle "1" stage 0 is both selected and completed.
    /// </summary>
    public static GameProperties GetDefault(){
        GameProperties defaultProp = new GameProperties();
        defaultProp.systemSettings = new SystemSettings(){
            musicVolumnOn = true,
            effectVolumnOn = true,
            notificationOn = true,
            selectedLanguage = "Chinese",
            openNoviceGuideUI = false,
            onceClickHelpButton = false,
            onceClickPauseButton = false
            
        };

        defaultProp.playerProperties = new PlayerProperties();
        defaultProp.playerProperties.ownedCareers = new List<int>(){1};
        defaultProp.playerProperties.gameProgress = new List<CareerGameProgress>();
        defaultProp.playerProperties.gameProgress.Add(
            new CareerGameProgress(){
                 careerId = 1,
                 pathID = new List<int>{},
                 completeBattle = new BattleSelector(){battleId = "1", subBattleIndex = 0},
                passBattles = new List<BattleSelector>(),
                ownedEquipments = new List<int>(),
                ownedCardGroups = new List<int>(){1,2,3,4,5},
                ownedAttributeRewards = new List<int>()
            }
        );
        defaultProp.playerProperties.selectedCareer = 1;
        defaultProp.playerProperties.selectedBattle = new BattleSelector(){battleId = "1", subBattleIndex = 0};
        defaultProp.playerProperties.careerState = new List<CareerState>();
        defaultProp.playerProperties.careerState.Add(new CareerState(){
            careerId = 1, 
            life = 20
            });
        defaultProp.playerProperties.decks = new List<CareerDeck>();
        // A slot value of 0 means empty, because GetPalyerStateEnhanceFromEquipments skips slots
        // that are not above 0.
        defaultProp.playerProperties.decks.Add(new CareerDeck(){
            careerId = 1, 
            baseGroup = 10, 
            giftGroup = 1, 
            primaryHandGroup = 2,
            secondaryHandGroup = 3,
            decoration = 0,
            armor = 0,
            goods = 0
            });
        return defaultProp;
    }

    public int GetSelectedCareerId(){
        return playerProperties.selectedCareer;
    }

    public BattleSelector GetSelectedBattle(){
        return playerProperties.selectedBattle;
    }

    /// <summary>
    /// Formats the selected battle, not completeBattle, as battleId-subBattleIndex; the defaults
    /// give "1-0".
    /// </summary>
    public string GetCurCompleteBattleLevel()
    {   //player 完成的关卡和第几关
        string battleLevel = string.Format("{0}-{1}", playerProperties.selectedBattle.battleId,playerProperties.selectedBattle.subBattleIndex);
        Debug.Log("当前关卡数   ："+ battleLevel);
        return battleLevel;
    }


    public CareerState GetCareerState(int careerId){
        foreach (CareerState careerState in playerProperties.careerState)
        {
            if(careerState.careerId == careerId){
                return careerState;
            }
        }
        throw new Exception("找不到职业信息");
    }

    /// <summary>
    /// Example: a base lifeTotal of 20, equipment life of +3 and attribute rewards of +2 give 25.
    /// The call throws if the career is missing from the decks, the progress or the career table,
    /// or if an equipped or owned id has no entry.
    /// </summary>
    public int GetCareerLifeTotal(int careerId, GameState.GameAssetsAccessor gameAssetsAccessor){
        PlayerStateEnhance equipmentEnhance = GetPalyerStateEnhanceFromEquipments(careerId, gameAssetsAccessor);
        PlayerStateEnhance attributeRewardEnhance = GetPlayerStateEnhanceFromAttributeReward(careerId, gameAssetsAccessor);
        CareerProperties careerProperties = gameAssetsAccessor.Value.GetCareerProperties(careerId);
        return careerProperties.lifeTotal + equipmentEnhance.life + attributeRewardEnhance.life;
    }

    /// <summary>
    /// Built the same way as the life total, using the action fields instead.
    /// </summary>
    public int GetCareerActionTotal(int careerId, GameState.GameAssetsAccessor gameAssetsAccessor){
        PlayerStateEnhance equipmentEnhance = GetPalyerStateEnhanceFromEquipments(careerId, gameAssetsAccessor);
        PlayerStateEnhance attributeRewardEnhance = GetPlayerStateEnhanceFromAttributeReward(careerId, gameAssetsAccessor);
        CareerProperties careerProperties = gameAssetsAccessor.Value.GetCareerProperties(careerId);
        return careerProperties.actionTotal + equipmentEnhance.action + attributeRewardEnhance.action;
    }

    public CareerDeck GetCareerDeck(int careerId){
        foreach (CareerDeck deck in playerProperties.decks)
        {
            if(deck.careerId == careerId){
                return deck;
            }
        }
        throw new Exception("找不到职业信息");
    }

    public CareerGameProgress GetCareerGameProgress(int careerId){
        foreach (CareerGameProgress gameProgress in playerProperties.gameProgress)
        {
            if(gameProgress.careerId == careerId){
                return gameProgress;
            }
        }
        throw new Exception("找不到职业信息");
    }

  /// <summary>
  /// Tells whether the selected career already owns card group rewardID, and throws if that career
  /// has no progress entry.
  /// </summary>
  public   bool  FindCardGroupsRewardID(int rewardID)
    {
        List<int>  _ownedcardGroupList = GetCareerGameProgress(GetSelectedCareerId()).ownedCardGroups;
        foreach (var cardgroupId in _ownedcardGroupList)
        {
            if(cardgroupId==rewardID)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Same check as FindCardGroupsRewardID, made against the selected career's owned equipment.
    /// </summary>
    public bool  FindEquipRewardID(int rewardID)
    {
        List<int>  _ownedEquipRewardIdList = GetCareerGameProgress(GetSelectedCareerId()).ownedEquipments;
        foreach (var equipmentId in _ownedEquipRewardIdList)
        {
            if(equipmentId==rewardID)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Each slot above 0 adds that equipment's life and action bonus. With decoration 0, armor
    /// giving life 3 and goods giving life 1, the result has life 4.
    /// </summary>
    public PlayerStateEnhance GetPalyerStateEnhanceFromEquipments(int careerId, GameState.GameAssetsAccessor gameAssetsAccessor){
        CareerDeck deck = GetCareerDeck(careerId);
        List<EquipmentProperties> equipmentProps = new List<EquipmentProperties>();
        if(deck.decoration > 0){
            equipmentProps.Add(gameAssetsAccessor.Value.GetEquipmentProperties(deck.decoration));
        }
        if(deck.armor > 0){
            equipmentProps.Add(gameAssetsAccessor.Value.GetEquipmentProperties(deck.armor));
        }
        if(deck.goods > 0){
            equipmentProps.Add(gameAssetsAccessor.Value.GetEquipmentProperties(deck.goods));
        }
        int life = 0;
        int action = 0;
        foreach (var equipmentProp in equipmentProps)
        {
            life += equipmentProp.playerStateEnhance.life;
            action += equipmentProp.playerStateEnhance.action; 
        }
        Debug.Log("装备对玩家  血量  加成 ：" + life);
        return new PlayerStateEnhance(){life = life, action = action};
    }

    /// <summary>
    /// Every id in ownedAttributeRewards is looked up, so an id listed twice adds its bonus twice,
    /// and an unknown id throws.
    /// </summary>
    public PlayerStateEnhance GetPlayerStateEnhanceFromAttributeReward(int careerId, GameState.GameAssetsAccessor gameAssetsAccessor){
        CareerGameProgress progress = GetCareerGameProgress(careerId);
        List<AttributeRewardProperties> attributeRewardProps = new List<AttributeRewardProperties>();
        foreach (int attributeRewardId in progress.ownedAttributeRewards)
        {
            attributeRewardProps.Add(gameAssetsAccessor.Value.GetAttributeRewardProperties(attributeRewardId));
        }
        int life = 0;
        int action = 0;
        foreach (var attributeRewardProp in attributeRewardProps)
        {
            life += attributeRewardProp.stateEnhance.life;
            action += attributeRewardProp.stateEnhance.action;
        }
        Debug.Log("属性奖励  血量  对玩家加成  " + life);
        return new PlayerStateEnhance(){life = life, action = action};
    }

    /// <summary>
    /// Resets the career's current life to its full total, and reads the assets through the
    /// TestGameController singleton, so that controller must exist. If the career has no state
    /// entry, nothing is stored.
    /// </summary>
    public void UpdateFirstCareerLife(int careerId = 1){
        CareerState curState = new CareerState();
        curState.careerId = careerId;
        curState.life = GetCareerLifeTotal(careerId, MonoSingleton<TestGameController>.Instance.GetGameState.gameAssetsAccessor);
        UpdateCareerState(careerId, curState);
    }

    /// <summary>
    /// Replaces every entry with a matching careerId. A career that has no entry is not added.
    /// </summary>
    void UpdateCareerState (int careerId, CareerState curState)
    {
        for (int i = 0; i < playerProperties.careerState.Count; i++)
        {
            if (playerProperties.careerState[i].careerId == careerId)
            {
                playerProperties.careerState[i] = curState;
            }
        }
    }
    
    /// <summary>
    /// Counts how many times pathID appears in the selected career's path list, so repeated entries
    /// each count.
    /// </summary>
    public int PlayerPassLevelNum(int pathID)
    {
        int passCount = 0;
        foreach (var item in GetCareerGameProgress(GetSelectedCareerId()).pathID)
        {
            if(pathID==item)
            {
                passCount++;
            }
        }
        return passCount;    
    }

    public bool ThisIDIsInPathIDList(int pathId)
    {
        var curpathIdlist = GetCareerGameProgress(GetSelectedCareerId()).pathID;
        foreach (var item in curpathIdlist)
        {
            if(pathId==item)
            {
                return true;
            }
        }
        return false;
    }
}
