/*
 * Builds a new GameProperties and carries over an existing one's system settings, owned careers,
 * career states, decks, per-career progress and current selections, field by field. The lists are
 * rebuilt as new lists holding the same elements, so adding to or removing from the new lists
 * leaves the original's lists unchanged. Any field of the new object or its progress entries that
 * is not assigned here keeps whatever value its constructor gives it. The original object is only
 * read.
 */
using System.Collections.Generic;

public static class UpdateGamePropertiesScr{
	/// <summary>
	/// Writes into the systemSettings and playerProperties objects that the freshly constructed
	/// GameProperties holds, so those must already exist after construction.
	/// </summary>
	public static GameProperties UpdateGameProperties(GameProperties originalGameProperties)
    {
        GameProperties newGameProperties = new GameProperties();
        //拷贝SystemSettings
        newGameProperties.systemSettings.musicVolumnOn = originalGameProperties.systemSettings.musicVolumnOn;
        newGameProperties.systemSettings.effectVolumnOn = originalGameProperties.systemSettings.effectVolumnOn;
        newGameProperties.systemSettings.notificationOn = originalGameProperties.systemSettings.notificationOn;
        newGameProperties.systemSettings.selectedLanguage = originalGameProperties.systemSettings.selectedLanguage;
        newGameProperties.systemSettings.openNoviceGuideUI = originalGameProperties.systemSettings.openNoviceGuideUI;
        newGameProperties.systemSettings.onceClickHelpButton = originalGameProperties.systemSettings.onceClickHelpButton;
        newGameProperties.systemSettings.onceClickPauseButton = originalGameProperties.systemSettings.onceClickPauseButton;
        //拷贝PlayerProperties
        //1.拷贝ownedCareers
        List<int> ownedCareerIds = new List<int>();
        // Each source list is walked with foreach, so every list being copied must be non-null; an
        // empty list gives an empty copy.
        foreach (var ownedCareerId in originalGameProperties.playerProperties.ownedCareers)
        {
            ownedCareerIds.Add(ownedCareerId);
        }
        //2.拷贝careerState
        List<CareerState> careerStates = new List<CareerState>();
        foreach (var careerState in originalGameProperties.playerProperties.careerState)
        {
            careerStates.Add(careerState);
        }
        //3.拷贝decks
        List<CareerDeck> careerDecks = new List<CareerDeck>();
        foreach (var deck in originalGameProperties.playerProperties.decks)
        {
            careerDecks.Add(deck);
        }
        //4.拷贝一个全新的职业角色-战斗信息列表
        List<CareerGameProgress> careerGameProgresses = new List<CareerGameProgress>();
        // Produces one new progress entry per original entry, in the same order, always reading
        // the original list at index i.
        for (int i = 0; i < originalGameProperties.playerProperties.gameProgress.Count; i++)
        {
            CareerGameProgress newCareerGameProgress = new CareerGameProgress();
            //4.1拷贝职业ID
            int careerId = originalGameProperties.playerProperties.gameProgress[i].careerId;
            //4.2拷贝战斗地图模式的pathID列表
            List<int> pathIDs = new List<int>();
            foreach (int pathID in originalGameProperties.playerProperties.gameProgress[i].pathID)
            {
                pathIDs.Add(pathID);
            }
            //4.3拷贝最后完成的战斗
            BattleSelector completeBattle = originalGameProperties.playerProperties.gameProgress[i].completeBattle;
            //4.5拷贝战斗地图模式的当前战斗位置
            BattlePlayData battlePlayData = originalGameProperties.playerProperties.gameProgress[i].battlePlayData;
            //4.4拷贝已经战胜的战斗
            List<BattleSelector> passBattles = new List<BattleSelector>();
            foreach (var passBattle in originalGameProperties.playerProperties.gameProgress[i].passBattles)
            {
                passBattles.Add(passBattle);
            }
            //4.5拷贝ownedCardGroups列表
            List<int> ownedCardGroups = new List<int>();
            foreach (var ownedCardGroup in originalGameProperties.playerProperties.gameProgress[i].ownedCardGroups)
            {
                ownedCardGroups.Add(ownedCardGroup);
            }
            //4.6拷贝ownedEquipments列表
            List<int> ownedEquipments = new List<int>();
            foreach (var ownedEquipment in originalGameProperties.playerProperties.gameProgress[i].ownedEquipments)
            {
                ownedEquipments.Add(ownedEquipment);
            }
            //4.7拷贝ownedAttributeRewards列表
            List<int> ownedAttributeRewards = new List<int>();
            foreach (var ownedAttributeReward in originalGameProperties.playerProperties.gameProgress[i].ownedAttributeRewards)
            {
                ownedAttributeRewards.Add(ownedAttributeReward);
            }
            // completeBattle and battlePlayData are assigned as they are, unlike the four rebuilt
            // lists. The new entry therefore shares whatever those values refer to if their types
            // are classes.
            newCareerGameProgress.careerId = careerId;
            newCareerGameProgress.pathID = pathIDs;
            newCareerGameProgress.completeBattle = completeBattle;
            newCareerGameProgress.passBattles = passBattles;
            newCareerGameProgress.ownedCardGroups = ownedCardGroups;
            newCareerGameProgress.ownedEquipments = ownedEquipments;
            newCareerGameProgress.ownedAttributeRewards = ownedAttributeRewards;
            newCareerGameProgress.battlePlayData = battlePlayData;
            careerGameProgresses.Add(newCareerGameProgress);
        }
        //4.6拷贝selectedCareer
        int selectedCareer = originalGameProperties.playerProperties.selectedCareer;
        //4.7拷贝selectedBattle
        BattleSelector selectedBattle = originalGameProperties.playerProperties.selectedBattle;
        //给newGameProperties赋值
        newGameProperties.playerProperties.ownedCareers = ownedCareerIds;
        newGameProperties.playerProperties.careerState = careerStates;
        newGameProperties.playerProperties.decks = careerDecks;
        newGameProperties.playerProperties.gameProgress = careerGameProgresses;
        // Both selections are copied as plain values, with no check that the selected career or
        // battle appears in the copied lists.
        newGameProperties.playerProperties.selectedCareer = selectedCareer;
        newGameProperties.playerProperties.selectedBattle = selectedBattle;
        return newGameProperties;
    }
   
}
