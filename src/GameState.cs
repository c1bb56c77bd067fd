/*
 * Builds and holds the game's static data: card, monster, reward, career, equipment and message
 * definitions read through a PropertiesReader, plus player progress loaded from the local save.
 * Both sets are kept in static fields, so every GameState instance and every accessor object reads
 * the same data. Constructing a new GameState replaces gameProperties with fresh defaults. Callers
 * construct it and then call LoadGameAssets and LoadGameProperties; until LoadGameAssets runs,
 * GameAssetsAccessor.Value stays null. The accessors are nested classes, which lets them read the
 * private statics.
 */
using System.Collections.Generic;

public class GameState
{
    public readonly GameAssetsAccessor gameAssetsAccessor;
    public readonly GamePropertiesAccessor gamePropertiesAccessor;

    /// <summary>
    /// Static, so it is shared by all instances; only LoadGameAssets assigns it.
    /// </summary>
    private static GameAssets gameAssets;
    private static GameProperties gameProperties;//这个需要全局使用

    public readonly PropertiesReader propertiesReader;

    public GameState()
    {
        
        gameProperties = new GameProperties();
        gameAssetsAccessor = new GameAssetsAccessor();
        gamePropertiesAccessor = new GamePropertiesAccessor();

        // The reader is built once over the word dictionary held by the GameDateLoad singleton,
        // and every Load method below queries it.
        propertiesReader = new PropertiesReader(Singleton<GameDateLoad>.Instance._dicAllWords);
    }

    /// <summary>
    /// The new GameAssets replaces the shared one before its members are filled, so anything
    /// reading the accessor during this call sees a partly filled object. Calling it again rebuilds
    /// everything.
    /// </summary>
    public void LoadGameAssets()
    {
        gameAssets = new GameAssets();
        gameAssets.mainMap = LoadMainMap();
        gameAssets.allPlayerCards = LoadAllPlayerCards();
        gameAssets.allMonsterCards = LoadAllMonsterCards();
        gameAssets.allBattleRewards = LoadAllBattleRewards();
        gameAssets.allCareers = LoadAllCareers();
        gameAssets.allEquipments = LoadAllEquipments();
        gameAssets.allNotifyMessages = LoadAllNotifyMessage();
    }

    public void LoadGameProperties()
    {
        gameProperties = LoadGamePropertiesFromLocal();
    }
    /// <summary>
    /// Asks QSaveSingleton to load the save first, then returns the GameProperties held by the
    /// GameLocalDataInfo singleton, so the returned value reflects what was just read.
    /// </summary>
    private static GameProperties LoadGamePropertiesFromLocal()
    {
        Singleton<QSaveSingleton>.Instance.LoadingData();
        UnityEngine.Debug.Log("读取本地数据");
        return Singleton<GameLocalDataInfo>.Instance.GameProperties;
    }
    private static void RefreshGameProperties()
    {
        gameProperties = LoadGamePropertiesFromLocal();
    }

    /// <summary>
    /// Asks the reader for every player card id and then for each id's properties. Each list entry
    /// is an array, one entry per card id, in the order the ids came back.
    /// </summary>
    private AllPlayerCards LoadAllPlayerCards()
    {
        AllPlayerCards allPlayerCards = new AllPlayerCards();

        //加载所有玩家卡的id，根据id查询卡牌属性
        List<int> allPlayerCardIDs = propertiesReader.GetAllPlayerCardIDs();
        allPlayerCards.cards = new List<PlayerCardProperties[]>();
        foreach (int cardID in allPlayerCardIDs)
        {
            allPlayerCards.cards.Add(propertiesReader.GetPlayerCardProperties(cardID));
        }

        return allPlayerCards;
    }
    private MainMap LoadMainMap()
    {
        return new MainMap
        {
            battles = propertiesReader.GetBattleProperties(),
        };
    }
    /// <summary>
    /// Uses the same id-then-lookup pattern as player cards, but each monster card maps to a single
    /// properties object.
    /// </summary>
    private AllMonsterCards LoadAllMonsterCards()
    {
        AllMonsterCards allMonsterCards = new AllMonsterCards();
        //所有怪物卡
        List<int> allMonsterCardIDs = propertiesReader.GetAllMonsterCardIDs();
        allMonsterCards.cards = new List<MonsterCardProperties>();
        foreach (int cardID in allMonsterCardIDs)
        {
            allMonsterCards.cards.Add(propertiesReader.GetMonsterCardProperties(cardID));
        }
        return allMonsterCards;

    }
    /// <summary>
    /// Only the attribute reward list is filled here.
    /// </summary>
    public AllBattleRewards LoadAllBattleRewards()
    {
        AllBattleRewards allBattleRewards = new AllBattleRewards();
        List<int> allAttributeRewardIDs = propertiesReader.GetAllAttributeRewardIDs();
        allBattleRewards.attributeRewards = new List<AttributeRewardProperties>();
        foreach (int rewardID in allAttributeRewardIDs)
        {
            allBattleRewards.attributeRewards.Add(propertiesReader.GetAttributeRewardPropertiesById(rewardID));
        }
        return allBattleRewards;
    }
    /// <summary>
    /// Builds one career whose numbers are fixed here rather than read from data; only its card
    /// deck comes from propertiesReader.
    /// </summary>
    private AllCareers LoadAllCareers()
    {
        AllCareers allCareers = new AllCareers();
        allCareers.careers = new List<CareerProperties>();
        CareerProperties career = new CareerProperties
        {
            id = 1,
            lifeTotal = 20,
            actionTotal = 17,
            actionInit = 17,
            atrocityTotal = 3,
            hiddenTotal = 6,
        };
        career.cardDeck = propertiesReader.GetCardDeckProperties();
        allCareers.careers.Add(career);
        return allCareers;
    }
    private AllEquipments LoadAllEquipments()
    {
        AllEquipments allEquipments = new AllEquipments();
        List<int> allEquipIds = propertiesReader.GetAllEquipmentIDs();
        allEquipments.equipments = new List<EquipmentProperties>();
        foreach (int id in allEquipIds)
        {
            allEquipments.equipments.Add(propertiesReader.GetEquipmentProperties(id));
        }
        return allEquipments;
    }
    private AllNotifyMessages LoadAllNotifyMessage()
    {
        AllNotifyMessages allMessages = new AllNotifyMessages();
        allMessages.notifyMessages = new List<NotifyMessageProperties>();
        List<int> allIds = propertiesReader.GetAllNotifyMessageIDs();
        foreach (int id in allIds)
        {
            allMessages.notifyMessages.Add(propertiesReader.GetNotifyMessagePropertiesById(id));
        }
        return allMessages;
    }

    public class GameAssetsAccessor
    {
        /// <summary>
        /// Reads the static field on each access, so it reflects the latest LoadGameAssets call and
        /// is null before the first one.
        /// </summary>
        public GameAssets Value
        {
            get
            {
                return gameAssets;
            }
        }
    }
    public class GamePropertiesAccessor
    {
        public GameProperties Value
        {
            get
            {
                return gameProperties;
            }
        }
        /// <summary>
        /// 读取本地缓存资源确定玩家进度
        /// </summary>
        public void Refresh()
        {
            // Replaces the shared GameProperties with a fresh load from the local save.
            RefreshGameProperties();
        }
    }
}
