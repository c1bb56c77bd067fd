/*
 * Holds the loaded game tables and finds entries by id with linear scans. Most lookups throw when
 * nothing matches, but card group and player card lookups log a warning and return null instead.
 * Battle lookups count the distinct battleSort values of a battle's sub-battles to decide which
 * stage index returns the reward and which sub-battles make up a stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct GameAssets
{
    public MainMap mainMap;
    public AllCareers allCareers;
    public AllPlayerCards allPlayerCards;
    public AllEquipments allEquipments;
    public AllMonsterCards allMonsterCards;
    public AllBattleRewards allBattleRewards;
    public AllNotifyMessages allNotifyMessages;

    public CareerProperties GetCareerProperties(int careerId){
        foreach (CareerProperties careerProperties in allCareers.careers){
            if(careerProperties.id == careerId){
                return careerProperties;
            }
        }
        throw new Exception("找不到职业信息");
    }

    /// <summary>
    /// Searches the base, gift, primary-hand and secondary-hand groups in that order, so an id
    /// found in two lists comes from the earlier one. It returns the group's own list object, and a
    /// missing career throws from GetCareerProperties.
    /// </summary>
    public List<int> GetPlayerCardsByGroupId(int careerId, int cardGroupId){
        CareerProperties careerProperties = GetCareerProperties(careerId);
        foreach (CardGroup baseCardGroup in careerProperties.cardDeck.baseGroup)
        {
            if(baseCardGroup.id == cardGroupId){
                return baseCardGroup.cards;
            }
        }

        foreach (CardGroup giftCardGroup in careerProperties.cardDeck.giftGroup)
        {
            if(giftCardGroup.id == cardGroupId){
                return giftCardGroup.cards;
            }
        }

        foreach (CardGroup primaryHandCardGroup in careerProperties.cardDeck.primaryHandGroup)
        {
            if(primaryHandCardGroup.id == cardGroupId){
                return primaryHandCardGroup.cards;
            }
        }

        foreach (CardGroup secondaryHandCardGroup in careerProperties.cardDeck.secondaryHandGroup)
        {
            if(secondaryHandCardGroup.id == cardGroupId){
                return secondaryHandCardGroup.cards;
            }
        }
        Debug.LogWarning("找不到卡组");
        return null;
    }

    /// <summary>
    /// Each table entry must hold exactly two property sets, and only the first set's id is
    /// compared. An entry of any other length throws, even when the wanted card comes later in the
    /// table.
    /// </summary>
    public PlayerCardProperties[] GetPlayerCardProperties(int cardId){
        foreach (PlayerCardProperties[] tableProperties in allPlayerCards.cards)
        {   
            if(tableProperties == null || tableProperties.Length != 2){
                throw new Exception("Lenth of argument 'tableProperties' must be 2");
            }
            if(tableProperties[0].id == cardId){
                return tableProperties;
            }
        }
        Debug.LogWarning("找不到卡牌");
        return null;
    }

    public MonsterCardProperties GetMonsterCardProperties(int cardId){
        foreach (MonsterCardProperties monsterCard in allMonsterCards.cards)
        {
            if(monsterCard.id == cardId){
                return monsterCard;
            }
        }
        throw new Exception("找不到卡牌");
    }
    
    public BattleProperties GetBattleProperties(string battleId){
        foreach (BattleProperties battleProperties in mainMap.battles)
        {
            if(battleProperties.battleId == battleId){
                return battleProperties;
            }
        }
        throw new Exception("找不到关卡");
    }

    /// <summary>
    /// Only the last stage carries the reward: with sort values 1, 2, 3, a battleIndex of 3 returns
    /// battleProperties.reward. Any other index returns a default value with null lists, which
    /// IsEmpty reports as empty.
    /// </summary>
    public BattleRewardProperties GetBattleReward(string battleId, int battleIndex){
        BattleProperties battleProperties = GetBattleProperties(battleId);
        List<int> battleIndexList = new List<int>();
        foreach (SubBattleProperties subBattle in battleProperties.subBattles)
        {
            if(!battleIndexList.Contains(subBattle.battleSort)){
                battleIndexList.Add(subBattle.battleSort);
            }
        }
        if(battleIndex == battleIndexList.Count){
            return battleProperties.reward;
        }
        return new BattleRewardProperties();
    }

    /// <summary>
    /// battleIndex is a stage number and normally doubles as the sort value. The result lists every
    /// sub-battle with that sort value, in table order.
    /// </summary>
    public List<SubBattleProperties> GetSubBattleProperties(string battleId, int battleIndex){
        List<SubBattleProperties> subBattles = new List<SubBattleProperties>();
        List<int> battleIndexList = new List<int>();
        BattleProperties battleProperties = GetBattleProperties(battleId);
        foreach (SubBattleProperties subBattle in battleProperties.subBattles)
        {
            if(!battleIndexList.Contains(subBattle.battleSort)){
                battleIndexList.Add(subBattle.battleSort);
            }
        }
        // An index above the number of distinct sort values throws. An index of 0 or below passes
        // and gives an empty list, unless some sub-battle has that sort value.
        if(battleIndex > battleIndexList.Count){
            throw new Exception("找不到关卡");
        }
        int selectedBattleIndex = battleIndex;
        // When all sub-battles share one sort value, say 7, stage 1 is served from 7.
        if(selectedBattleIndex == 1 && battleIndexList.Count == 1) {
            selectedBattleIndex = battleIndexList[0];
        }
        // With sort values 1, 2, 3, 4, 6 there are five stages, and stage 5 reads sort value 6.
        if(selectedBattleIndex == 5 && !battleIndexList.Contains(5)){
            selectedBattleIndex = 6;
        }
        foreach (SubBattleProperties subBattle in battleProperties.subBattles)
        {
            if(subBattle.battleSort == selectedBattleIndex){
                subBattles.Add(subBattle);
            }
        }
        return subBattles;
    }

    public EquipmentProperties GetEquipmentProperties(int equipmentId){
        foreach (EquipmentProperties equipmentProp in allEquipments.equipments)
        {
            if(equipmentProp.id == equipmentId){
                return equipmentProp;
            }
        }
        throw new Exception("找不到装备");
    }

    public AttributeRewardProperties GetAttributeRewardProperties(int attributeRewardId){
        foreach (AttributeRewardProperties attributeRewardProp in allBattleRewards.attributeRewards)
        {
            if(attributeRewardProp.id == attributeRewardId){
                return attributeRewardProp;
            }
        }
        throw new Exception("找不到属性奖励");
    }

    public NotifyMessageProperties GetNotifyMessageByType(NotifyType notifyType){
        foreach (NotifyMessageProperties notifyMessageProps in allNotifyMessages.notifyMessages)
        {
            if(notifyMessageProps.type == notifyType){
                return notifyMessageProps;
            }
        }
        throw new Exception("找不到提示消息");
    }
}
