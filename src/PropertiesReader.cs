/*
 * Turns a set of named spreadsheet-style tables into typed property objects for player cards,
 * monsters, equipment, card decks, battles, rewards, notify messages and tips. Each table maps a
 * row id to that row's cells, keyed by column header. The constructor pulls fourteen tables out of
 * the supplied dictionary by sheet name. Every public getter then reads cells through the private
 * Read helpers, which trim and parse the text into ints, floats, bools, int lists or pairs. Player
 * card rows join a stats table with shared message and lethal tables under the same id, and
 * battles are grouped from level rows and joined with the reward table by level id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

public class PropertiesReader {
	/// <summary>
	/// Every table field is set once in the constructor and is only read afterwards; a row id that
	/// a getter asks for must exist in the table it reads, except in the lethal table.
	/// </summary>
	private Dictionary<int, Dictionary<string, string>> handCardTable;
	private Dictionary<int, Dictionary<string, string>> handCardDoubleHitTable;
	private Dictionary<int, Dictionary<string, string>> handCardMessageTable;
	private Dictionary<int, Dictionary<string, string>> handCardEquipmentMessageTable;
	/// <summary>
	/// Only this table is read with ignoreMissingRow, so a card may have no lethal row at all.
	/// </summary>
	private Dictionary<int, Dictionary<string, string>> handCardLethalTable;
	private Dictionary<int, Dictionary<string, string>> monsterCardTable;
	private Dictionary<int, Dictionary<string, string>> monsterCardFeatureMessageTable;
	private Dictionary<int, Dictionary<string, string>> equipmentTable;
	/// <summary>
	/// Rows that share a level id are grouped into one battle by GetBattleProperties, one
	/// sub-battle per row.
	/// </summary>
	private Dictionary<int, Dictionary<string, string>> levelTable;
	private Dictionary<int, Dictionary<string, string>> playerCardCombinationTable;
	private Dictionary<int, Dictionary<string, string>> attributeRewardTable;
	private Dictionary<int, Dictionary<string, string>> levelRewardTable;
	private Dictionary<int, Dictionary<string, string>> notifyMessageTable;
	private Dictionary<int, Dictionary<string, string>> tipsTable;

	// Constructor
    public PropertiesReader(Dictionary<string, Dictionary<int, Dictionary<string, string>>> dicAllWords)
    {
        // Each indexer lookup throws KeyNotFoundException if the sheet name is absent, so all
        // fourteen sheets must be present before construction; the tables are held by reference.
        handCardTable = dicAllWords["HandCard"];
        handCardDoubleHitTable = dicAllWords["HandCardDoubleHit"];
        handCardMessageTable = dicAllWords["HandCardMessage"];
        handCardEquipmentMessageTable = dicAllWords["HandCardEquipmentMessage"];
        handCardLethalTable = dicAllWords["HandCardLethal"];
        monsterCardTable = dicAllWords["MonstersCard"];
        monsterCardFeatureMessageTable = dicAllWords["MonsterCardFeatureMessage"];
        equipmentTable = dicAllWords["EquipTable"];
        levelTable = dicAllWords["Level"];
        playerCardCombinationTable = dicAllWords["PlayerCardCombinationTable"];
        attributeRewardTable = dicAllWords["AttributeReward"];
        levelRewardTable = dicAllWords["LevelReward"];
        notifyMessageTable = dicAllWords["NotifyMessage"];
        tipsTable = dicAllWords["Tips"];
    }

	// Return array with two elements, first is normal attack properties, second is double hit property
    public PlayerCardProperties[] GetPlayerCardProperties(int id)
    {
        // Both entries use the same id, so the double-hit table must have a row for every card
        // that is requested. Names and descriptions come from the shared message tables, so both
        // entries carry the same texts.
        return new PlayerCardProperties[] 
        {
            ReadPlayerCardProperties(handCardTable, id),
            ReadPlayerCardProperties(handCardDoubleHitTable, id)
        };
    }

    public MonsterCardProperties GetMonsterCardProperties(int id)
    {
        // Stat columns come from the monster table, while the dialog size and feature description
        // come from the feature-message table, so a monster id needs a row in both. Enum fields
        // are plain casts of the cell number, so a number outside the enum gives an undefined
        // value rather than an error.
        return new MonsterCardProperties()
        {
            id = id,
            name = ReadFromTable(monsterCardTable, id, "怪物名称"),
            life = ReadIntFromTable(monsterCardTable, id, "生命值"),
            defence = ReadIntFromTable(monsterCardTable, id, "防御"),
            lifeRecover = ReadIntFromTable(monsterCardTable, id, "生命恢复"),
            thorns = ReadIntFromTable(monsterCardTable, id, "反伤"),
            cripplingBlows = ReadIntFromTable(monsterCardTable, id, "破甲"),
            attack = ReadIntFromTable(monsterCardTable, id, "攻击力"),
            attackBuff = new BuffProperties((BuffType)ReadIntFromTable(monsterCardTable, id, "属性类型"), ReadIntFromTable(monsterCardTable, id, "属性回合")),
            doubleHits = ReadIntFromTable(monsterCardTable, id, "连击"),
            dodge = ReadIntFromTable(monsterCardTable, id, "闪避"),
            hitRange = (MonsterCardHitRangeType)ReadIntFromTable(monsterCardTable, id, "射程"),
            distance = ReadIntFromTable(monsterCardTable, id, "距离"),
            slowRounds = ReadIntFromTable(monsterCardTable, id, "初始迟缓"),
            isBoss = ReadBoolFromTable(monsterCardTable, id, "是否为Boss"),
            immuneType = (MonserImmuneType)ReadIntFromTable(monsterCardTable, id, "免疫控制"),
            monsterFeatureDefine = ReadFromTable(monsterCardTable, id, "特性"),
            imageName = ReadFromTable(monsterCardTable, id, "图片名称"),
            parentImageType = (MonsterCardParentImageType)ReadIntFromTable(monsterCardTable, id, "背景颜色"),
            monsterFeatureMessageDialogSize = (MonsterFeatureMessageDialogSize)ReadIntFromTable(monsterCardFeatureMessageTable, id, "对话框类型"),
            monsterFeatureDescription = ReadFromTable(monsterCardFeatureMessageTable, id, "特性描述")
        };
    }

    /// <summary>
    /// Numeric stats come from the passed table, but the texts are always read from
    /// handCardMessageTable and handCardEquipmentMessageTable, and the lethal bonuses from
    /// handCardLethalTable, whichever table is passed. Only the lethal reads pass ignoreMissingRow,
    /// so a card without a lethal row gets 0 for those three values.
    /// </summary>
    private PlayerCardProperties ReadPlayerCardProperties(Dictionary<int, Dictionary<string, string>> table, int id)
    {
        return new PlayerCardProperties()
        {
            id = id,
            consume = new PlayerCardConsume()
            {
                action = ReadIntFromTable(table, id, "行动值"),
                hidden = ReadIntFromTable(table, id, "隐匿值"),
                atrocity = ReadIntFromTable(table, id, "残暴值")
            },

            type = (PlayerCardType)ReadIntFromTable(table, id, "卡牌类型"),
            playStage = (PlayerCardPlayStage)ReadIntFromTable(table, id, "可出牌阶段"),
            breakChainType = (BreakChainType)ReadIntFromTable(table, id, "是否破连"),
            targetType = (PlayerCardTargetType)ReadIntFromTable(table, id, "是否指定目标"),
            targetCount = (PlayerCardTargetCount)ReadIntFromTable(table, id, "目标数量"),
            attack = ReadIntFromTable(table, id, "攻击力"),
            cripplingBlows = ReadIntFromTable(table, id, "破甲值"),
            drawCards = ReadIntFromTable(table, id, "抽牌数"),
            defence = ReadIntFromTable(table, id, "格挡值"),
            distanceIncrease = ReadIntFromTable(table, id, "距离变化"),
            damageEnhanceValue = ReadIntFromTable(table, id, "增伤值"),
            damageEnhanceCount = ReadIntFromTable(table, id, "增伤次数"),
            giddyRounds = ReadIntFromTable(table, id, "眩晕回合"),
            doubtRounds = ReadIntFromTable(table, id, "疑惑回合"),
            attackBuffDefine = ReadFromTable(table, id, "攻击buff"),
            attackBuffRounds = ReadIntFromTable(table, id, "buff层数"),
            actionRecover  = ReadIntFromTable(table, id, "行动值增加"),
            hiddenRecover = ReadIntFromTable(table, id, "隐匿值变化"),
            atrocityRecover = ReadIntFromTable(table, id, "残暴值变化"),
            damageEnhanceOnWeakness = ReadIntFromTable(table, id, "弱点伤害加成"),
            damageEnhanceOnOnDefence = ReadIntFromTable(table, id, "无护甲伤害加成"),
            damageEnhancePerAtrocity = ReadIntFromTable(table, id, "每点残暴增伤"),
            hitRangeType = (PlayerCardHitRangeType)ReadIntFromTable(table, id, "射程"),
            imageName = ReadFromTable(table, id, "图片名称"),
            ownAttackType = (PlayerCardOwnAttackType)ReadIntFromTable(table, id, "卡牌攻击种类"),

            name = ReadFromTable(handCardMessageTable, id, "卡牌名称"),
            description = ReadFromTable(handCardMessageTable, id, "卡牌描述"),
            doubleHitDescription = ReadFromTable(handCardMessageTable, id, "连击描述"),
            lethalDescription = ReadFromTable(handCardMessageTable, id, "致死描述"),
            equipmentDescription = ReadFromTable(handCardEquipmentMessageTable, id, "卡牌描述"),
            equipmentDoubleHitDescription = ReadFromTable(handCardEquipmentMessageTable, id, "连击描述"),
            equipmentLethalDescription = ReadFromTable(handCardEquipmentMessageTable, id, "致死描述"),

            lifeRecoverByLethal = ReadIntFromTable(handCardLethalTable, id, "血量获得", true),
            drawCardsByLethal = ReadIntFromTable(handCardLethalTable, id, "抽卡", true),
            atrocityRecoverByLethal = ReadIntFromTable(handCardLethalTable, id, "残暴值获取", true)
        };
    }

    /// <summary>
    /// Each pair column is parsed twice, once for Key and once for Value. A cell of "0" gives (0,
    /// 0), and "0.3,2" gives chance 0.3 and 2 rounds.
    /// </summary>
    public EquipmentProperties GetEquipmentProperties(int id)
    {
        return new EquipmentProperties()
        {
            id = id,
            EquipID = ReadFromTable(equipmentTable, id, "EquipID"),
            name = ReadFromTable(equipmentTable, id, "装备名称"),
            ShowText = ReadFromTable(equipmentTable,id,"描述"),
            type = (EquipType)ReadIntFromTable(equipmentTable, id, "类型"),
            playerStateEnhance = new PlayerStateEnhance()
            {
                life = ReadIntFromTable(equipmentTable, id, "血量上限"),
                action = ReadIntFromTable(equipmentTable, id, "行动值上限")
            },
            doubtToAllChance = ReadFloadAndIntFromTable(equipmentTable, id, "对全体疑惑概率及回合").Key,
            doubtToAllRound = ReadFloadAndIntFromTable(equipmentTable, id, "对全体疑惑概率及回合").Value,
            actinoRecoverEnhanceValue = ReadDoubleIntFromTable(equipmentTable, id, "回合行动值恢复").Key,
            actinoRecoverEnhanceRound = ReadDoubleIntFromTable(equipmentTable, id, "回合行动值恢复").Value,
            allAttackCardDamageEnhanceValue = ReadIntFromTable(equipmentTable, id, "所有攻击牌增伤"),
            attackCardDamageEnhanceChance = ReadFloadAndIntFromTable(equipmentTable, id, "攻击牌增伤概率").Key,
            attackCardDamageEnhanceValue = ReadFloadAndIntFromTable(equipmentTable, id, "攻击牌增伤概率").Value,
            poisonImmune =  ReadBoolFromTable(equipmentTable, id, "毒伤免疫"),
          	specialEffectDefine = ReadFromTable(equipmentTable, id, "特殊")
        };
    }

    public CardDeckProperties GetCardDeckProperties()
    {
        // All seven lists are created up front, so a category with no matching rows comes back
        // empty rather than null.
        CardDeckProperties cardDeck = new CardDeckProperties();
        cardDeck.baseGroup = new List<CardGroup>();
        cardDeck.giftGroup = new List<CardGroup>();
        cardDeck.primaryHandGroup = new List<CardGroup>();
        cardDeck.secondaryHandGroup = new List<CardGroup>();
        cardDeck.decoration = new List<int>();
        cardDeck.armor = new List<int>();
        cardDeck.goods = new List<int>();

        // Card-group rows are sorted by type: 0 base, 1 gift, 2 primary hand, 3 secondary hand. A
        // row of any other type is read but not added anywhere.
        foreach (int key in playerCardCombinationTable.Keys)
        {
            int cardGroupId = key;
            string cardGroupName = ReadFromTable(playerCardCombinationTable, key, "卡组名称");
            int cardGroupType = ReadIntFromTable(playerCardCombinationTable, key, "类型");
            
            // A cell such as "12,15,18" gives cards 12, 15 and 18, and a lone backslash gives an
            // empty group.
            int[] cardIdList = ReadIntArrayFromTable(playerCardCombinationTable, key, "卡牌");
            List<int> cardGroup = new List<int>(cardIdList);

            CardGroup group = new CardGroup(cardGroupId, cardGroupName, cardGroupType, cardGroup);

            if (cardGroupType == 0)
            {
                cardDeck.baseGroup.Add(group);
            }
            else if (cardGroupType == 1)
            {
                cardDeck.giftGroup.Add(group);
            }
            else if (cardGroupType == 2)
            {
                cardDeck.primaryHandGroup.Add(group);
            }
            else if (cardGroupType == 3)
            {
                cardDeck.secondaryHandGroup.Add(group);
            }
        }

        // Equipment ids are split by type into decoration (1), armor (2) and goods (3); other
        // types are skipped.
        foreach (int key in equipmentTable.Keys)
        {
            int equipmentType = ReadIntFromTable(equipmentTable, key, "类型");

            if (equipmentType == 1)
            {
                cardDeck.decoration.Add(key);
            }
            else if (equipmentType == 2)
            {
                cardDeck.armor.Add(key);
            }
            else if (equipmentType == 3)
            {
                cardDeck.goods.Add(key);
            }
        }

        return cardDeck;
    }

    public List<BattleProperties> GetBattleProperties()
    {
        // The first row with an unseen level id starts a new battle with its reward. Every row,
        // including that one, then adds one sub-battle to the battle most recently started.
        List<BattleProperties> result = new List<BattleProperties>();
        HashSet<string> passedLevel = new HashSet<string>();
        // This starting battle is never added to the result, because the first row always carries
        // an unseen level id and replaces it.
        BattleProperties curBattle = new BattleProperties();
        curBattle.subBattles = new List<SubBattleProperties>();
        foreach (int key in levelTable.Keys)
        {
            string level = ReadFromTable(levelTable, key, "关卡ID");

            // A repeated level id appends to curBattle, the latest battle started, not to the
            // battle with that id. The rows of one level must therefore come together in the
            // table's key order.
            if (!passedLevel.Contains(level))
            {
                passedLevel.Add(level);

                curBattle = new BattleProperties();
                curBattle.battleId = level;
                curBattle.subBattles = new List<SubBattleProperties>();
                // Each distinct level triggers a full scan of the reward table.
                curBattle.reward = GetBattleRewardPropertiesByLevelId(level);

                result.Add(curBattle);
            }

            SubBattleProperties subBattle = new SubBattleProperties();
            // The sort value comes from its own column, not from the row's position among the
            // level's rows.
            subBattle.battleSort = ReadIntFromTable(levelTable, key, "战斗场数");
            subBattle.monsterConfig = new List<MonsterBattleProperties>();

            //读取怪物卡表， 构建 MonsterBattleProperties
            int cardId1 = ReadIntFromTable(levelTable, key, "位置1");
            int cardId2 = ReadIntFromTable(levelTable, key, "位置2");
            int cardId3 = ReadIntFromTable(levelTable, key, "位置3");
            int cardId4 = ReadIntFromTable(levelTable, key, "位置4");
            int cardId5 = ReadIntFromTable(levelTable, key, "位置5");
            int cardId6 = ReadIntFromTable(levelTable, key, "位置6");

            // A cell of 0, a negative number or a blank (read as 0) leaves that slot empty. For
            // example, cells 0, 105, 0, 0, 0, 0 give one monster, card 105 at Pos2.
            if (cardId1 > 0)
            {
                subBattle.monsterConfig.Add(new MonsterBattleProperties()
                {
                    position = MonsterPosition.Pos1,
                    cardId = cardId1
                });
            }
            if (cardId2 > 0)
            {
                subBattle.monsterConfig.Add(new MonsterBattleProperties()
                {
                    position = MonsterPosition.Pos2,
                    cardId = cardId2
                });
            }
            if (cardId3 > 0)
            {
                subBattle.monsterConfig.Add(new MonsterBattleProperties()
                {
                    position = MonsterPosition.Pos3,
                    cardId = cardId3
                });
            }
            if (cardId4 > 0)
            {
                subBattle.monsterConfig.Add(new MonsterBattleProperties()
                {
                    position = MonsterPosition.Pos4,
                    cardId = cardId4
                });
            }
            if (cardId5 > 0)
            {
                subBattle.monsterConfig.Add(new MonsterBattleProperties()
                {
                    position = MonsterPosition.Pos5,
                    cardId = cardId5
                });
            }
            if (cardId6 > 0)
            {
                subBattle.monsterConfig.Add(new MonsterBattleProperties()
                {
                    position = MonsterPosition.Pos6,
                    cardId = cardId6
                });
            }

            curBattle.subBattles.Add(subBattle);
        }

        return result;
    }

    public BattleRewardProperties GetBattleRewardPropertiesByLevelId(string battleId)
    {
        // Every reward row is scanned. A row whose level id text equals battleId fills the reward,
        // so if several rows match, the last one read wins. With no match the reward is returned
        // as freshly constructed.
        BattleRewardProperties reward = new BattleRewardProperties();
        foreach (int key in levelRewardTable.Keys)
        {
            string levelId = ReadFromTable(levelRewardTable, key, "关卡id");
            if (levelId == battleId)
            {
                // The lists are built from the int-array reader, so a backslash cell gives an
                // empty list.
                reward.cardGroupRewards = new List<int>(ReadIntArrayFromTable (levelRewardTable, key, "武器id"));
                reward.equipmentRewards = new List<int>(ReadIntArrayFromTable (levelRewardTable, key, "物品ID"));
                reward.attributeRewards = new List<int>(ReadIntArrayFromTable (levelRewardTable, key, "属性id"));
                reward.lifeRecover = ReadIntFromTable(levelRewardTable, key, "生命恢复");
            }
        }

        return reward;
    }

    public NotifyMessageProperties GetNotifyMessagePropertiesById(int id)
    {
        // An id without a row makes ReadFromTable throw KeyNotFoundException.
        return new NotifyMessageProperties()
        {
            id = id,
            type = (NotifyType)id, // NOTICE: If table or NotifyType changes, need update id somehow.
            message = ReadFromTable(notifyMessageTable, id, "描述")
        };
    }

    public AttributeRewardProperties GetAttributeRewardPropertiesById(int id)
    {
        // The row for id must exist. A missing text column gives null, and a missing number column
        // gives 0 with a warning.
        return new AttributeRewardProperties()
        {
            id = id,
            effectType = (AttributeRewardEffectType) ReadIntFromTable(attributeRewardTable, id, "触发方式"),
            name = ReadFromTable(attributeRewardTable, id, "name"),
            description = ReadFromTable(attributeRewardTable, id, "文本描述"),
            stateEnhance = new PlayerStateEnhance()
            {
                life = ReadIntFromTable(attributeRewardTable, id, "生命值上限"),
                action = ReadIntFromTable(attributeRewardTable, id, "行动值上限")
            },
            damageEnhanceForDoubtTarget = ReadIntFromTable(attributeRewardTable, id, "对迷惑伤害加成"),
            specialEffectDefine = ReadFromTable(attributeRewardTable, id, "特殊")
        };
    }

    /// <summary>
    /// Returns null when the row lacks this column, and throws when id has no row.
    /// </summary>
    public string GetTipsMessageById(int id)
    {
        return ReadFromTable(tipsTable, id, "描述");
    }

    /// <summary>
    /// Each of these returns a new list of the table's keys, so a caller can change it without
    /// touching the table.
    /// </summary>
    public List<int> GetAllPlayerCardIDs() {
        return new List<int>(handCardTable.Keys);
    }

    public List<int> GetAllMonsterCardIDs() {
        return new List<int>(monsterCardTable.Keys);
    }

    public List<int> GetAllEquipmentIDs()
    {
    	return new List<int>(equipmentTable.Keys);
    }

    public List<int> GetAllAttributeRewardIDs() {
        return new List<int>(attributeRewardTable.Keys);
    }
    public List<int> GetAllNotifyMessageIDs()
    {
        return new List<int>(notifyMessageTable.Keys);
    }

    /// <summary>
    /// A missing column gives null, but a missing row throws KeyNotFoundException. The text is
    /// returned untrimmed.
    /// </summary>
    private string ReadFromTable(Dictionary<int, Dictionary<string, string>> table, int key, string property)
    {
        if (!table[key].ContainsKey(property))
        {
            return null;
        }
        return table[key][property];
    }

    private int ReadIntFromTable(Dictionary<int, Dictionary<string, string>> table, int key, string property, bool ignoreMissingRow = false)
    {
        // Only when ignoreMissingRow is set does a missing row give 0; otherwise the lookup below
        // throws KeyNotFoundException.
        if (!table.ContainsKey(key) && ignoreMissingRow)
        {
            return 0;
        }

        if (!table[key].ContainsKey(property))
        {
            Debug.LogWarning("Didn't find key in table: " + property);
            return 0;
        }

        var value = table[key][property].Trim();
        // A blank or whitespace-only cell reads as 0 without a warning.
        if (value == string.Empty)
        {
            return 0;    
        }

        int result = 0;

        // Text that is not a whole number, such as "1.5", logs the whole row and the exception and
        // returns 0. A number beyond int range raises OverflowException, which this catch does not
        // handle.
        try
        {
            result = int.Parse(value);
        }
        catch (FormatException e)
        {
            Debug.Log("发生错误的行 " + InspectUtil.InspectDict(table[key], "   "));
            Debug.LogException(e);
        }

        return result;
    }

    private float ReadFloatFromTable(Dictionary<int, Dictionary<string, string>> table, int key, string property)
    {
        if (!table[key].ContainsKey(property))
        {
            Debug.LogWarning("Didn't find key in table");
            return 0;
        }
        var value = table[key][property];
        // Parsed with the invariant culture, so a dot is the decimal separator on every player
        // locale.
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    private int[] ReadIntArrayFromTable(Dictionary<int, Dictionary<string, string>> table, int key, string property)
    {
        if (!table[key].ContainsKey(property))
        {
            Debug.LogWarning("Didn't find key in table");
            return new int[0];
        }

        var value = table[key][property].Trim();

        // A single backslash marks an empty list. Any other text is split on commas and each part
        // parsed, so "4,9" gives [4, 9].
        if(value == @"\")
        {
            return new int[0];
        }

        string[] intStrArr = value.Split(',');
        int[] result = new int[intStrArr.Length];

        for (int i = 0; i < intStrArr.Length; i++)
        {
            result[i] = int.Parse(intStrArr[i]);
        }

        return result;
    }

    private bool ReadBoolFromTable(Dictionary<int, Dictionary<string, string>> table, int key, string property)
    {
        if (!table[key].ContainsKey(property))
        {
            Debug.LogWarning("Didn't find key in table");
            return false;
        }
        // The check ignores case: only "0" and "false" read as false, and any other text, such as
        // "1" or "TRUE", reads as true.
        var value = table[key][property].Trim().ToLower();
        if (value == "0" || value == "false")
        {
          return false;
        }
        return true;
    }

    private KeyValuePair<float,int>ReadFloadAndIntFromTable(Dictionary<int, Dictionary<string, string>> table, int key, string property)
    {
        if (!table[key].ContainsKey(property))
        {
            Debug.LogWarning("Didn't find key in table");
            return new KeyValuePair<float, int>(0, 0);
        }

        var value = table[key][property].Trim();

        // Exactly "0" means no effect. Any other value needs at least two comma-separated parts, a
        // float and then an int, so "0.25,3" gives (0.25, 3).
        if (value == "0")
        {
            return new KeyValuePair<float, int>(0, 0);
        }
       
        string[] floatAndIntStrArr = value.Split(',');
        // The tables write decimals with a dot, whatever the player's culture.
        float resultFloat = float.Parse(floatAndIntStrArr[0], CultureInfo.InvariantCulture);
        int resultInt = int.Parse(floatAndIntStrArr[1]);
        return new KeyValuePair<float, int>(resultFloat, resultInt);
    }

    private KeyValuePair<int, int>ReadDoubleIntFromTable(Dictionary<int, Dictionary<string, string>> table, int key, string property)
    {
        if (!table[key].ContainsKey(property))
        {
            Debug.LogWarning("Didn't find key in table");
            return new KeyValuePair<int, int>(0, 0);
        }

        var value = table[key][property].Trim();

        // Exactly "0" means no effect. Otherwise the first two comma-separated parts are parsed,
        // so "2,1" gives (2, 1).
        if (value == "0")
        {
            return new KeyValuePair<int, int>(0, 0);
        }
       
        string[] intStrArr = value.Split(',');
        int resultFirstInt = int.Parse(intStrArr[0]);
        int resultSecondInt = int.Parse(intStrArr[1]);
        return new KeyValuePair<int, int>(resultFirstInt, resultSecondInt);
    }
}
