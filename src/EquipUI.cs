/*
 * Drives a loadout screen where the player equips the selected career's six slots: talent, main
 * hand, off hand, accessory, armor and goods. Enter draws each slot's sprite from the career deck.
 * Clicking a slot slides in a second panel listing the owned options for that slot and remembers
 * which deck field is being edited in equipCareerDeck. Clicking an option highlights it, shows its
 * card layout (talent and hand slots) or its description (equipment slots), and writes the chosen
 * ID into the GameProperties held by GameLocalDataInfo. Confirm saves, refreshes and redraws; Exit
 * either closes the panel or leaves the screen. Item IDs are read from sprite names, so sprite
 * asset names must match the switch cases below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class EquipUI : QUIPanel
{
    /// <summary>
    /// Cleared and refilled by ShowPlayerMessageCards each time a deck is shown: entry i is the
    /// sibling index given to card i, and the same i in CardRotationList is that card's tilt.
    /// </summary>
    public static List<int> SiblingParentIndexList = new List<int>();
    public static List<Quaternion> CardRotationList = new List<Quaternion>();
    /// <summary>
    /// True while the sliding second panel is open; OnClickExitButton uses it to choose between
    /// closing that panel and leaving the screen.
    /// </summary>
    bool isOpenEquip2Image;
    /// <summary>
    /// Set by a slot click and read by OnClikcButtonInContent and UpdateGameProperties to pick
    /// which deck field a list click writes; while it is none, list clicks do nothing.
    /// </summary>
    EquipCareerDeck equipCareerDeck = EquipCareerDeck.none;
    GameState.GamePropertiesAccessor gamePropertiesAccessor;
    GameState.GameAssetsAccessor gameAssetsAccessor;

    public enum EquipButtonKind
    {

        None = 0,
        Cards = 1,
        Equipment,
    }
    public enum EquipCareerDeck
    {
        giftGroup = 0,
        primaryHandGroup,
        secondaryHandGroup,
        decoration,
        armor,
        goods,
        none
    }




    int careerId;
    PropertiesReader propertiesReader;
    GameObject Equip1Image;
    GameObject Equip2Image;
    GameObject CardPool;
    GameObject EquipmentCardParent;
    GameObject EquipsText;
    GameObject PlayerMessage;
    GameObject Equipment;
    GameObject Content;
    Transform ViewImages;
    /// <summary>
    /// Each path list runs in parallel with the ID list of the same slot below: position i of
    /// TalentChildrenPath belongs to TalentID[i]. The last path segment is the sprite name that
    /// GetPlayerMessageID or GetEquipMentID turns back into that ID, e.g. "weapon-Dagger" at
    /// MainHand position 1 gives ID 6 = MainHandID[1].
    /// </summary>
    List<string> TalentChildrenPath = new List<string>() { "Image/Equip/Talent/talent-Combat", "Image/Equip/Talent/talent-SinisterStrike", "Image/Equip/Talent/talent-Assassinate" };
    List<string> MainHandChildrenPath = new List<string>() { "Image/Equip/MainHand/weapon-SingleHandDagger", "Image/Equip/MainHand/weapon-Dagger", "Image/Equip/MainHand/weapon-AtrocityDagger" };
    List<string> OffHandChildrenPath = new List<string>() { "Image/Equip/OffHand/weapon-EmptyHanded", "Image/Equip/OffHand/weapon-Luna", "Image/Equip/OffHand/weapon-Hval" };
    /// <summary>
    /// The three equipment slots start with the Null entry, paired with ID 0 in their ID lists, so
    /// an empty slot is offered as an option.
    /// </summary>
    List<string> AccessoriesChildrenPath = new List<string>() { "Image/Equip/Null", "Image/Equip/Accessories/GuangYaoSZ", "Image/Equip/Accessories/ShiXinZheJZ", "Image/Equip/Accessories/AnLingDZ" };
    List<string> ArmorChildrenPath = new List<string>() { "Image/Equip/Null", "Image/Equip/Armor/LuZhePF", "Image/Equip/Armor/PanJunDP", "Image/Equip/Armor/GuiYiPF", "Image/Equip/Armor/YouLongPJ" };
    List<string> GoodsChildrenPath = new List<string>() { "Image/Equip/Null", "Image/Equip/Goods/LiLiangHJ", "Image/Equip/Goods/DuYaoGuan", "Image/Equip/Goods/BuWenDingHHW", "Image/Equip/Goods/FuHuaZY" };
    List<int> TalentID = new List<int>() { 1, 4, 5 };
    List<int> MainHandID = new List<int>() { 2, 6, 7 };
    List<int> OffHandID = new List<int>() { 3, 8, 9 };
    /// <summary>
    /// IndexOf on these lists gives the path index for a deck value; for the equipment lists, index
    /// 0 (ID 0) is treated as an empty slot by OpenPanle.
    /// </summary>
    List<int> AccessoriesID = new List<int>() { 0, 5, 6, 7 };
    List<int> ArmorID = new List<int>() { 0, 1, 2, 3, 4 };
    List<int> GoodsID = new List<int>() { 0, 8, 9, 10, 11 };
    /// <summary>
    /// Labels for the six slots in the order Talent, MainHand, OffHand, Accessories, Armor, Goods;
    /// InitEquipsText writes them into the first six children of EquipsText.
    /// </summary>
    List<string> EquipsNameText = new List<string>() { "天赋", "主手", "副手", "饰品", "护甲", "物品" };
    Button ExitButton;
    Button GoButton;
    Button ConfirmButton;
    Text BloodText;
    Text ActionText;
    Image TalentBtn;
    Image MainHandBtn;
    Image OffHandBtn;
    Image AccessoriesBtn;
    Image ArmorBtn;
    Image GoodsBtn;

    /// <summary>
    /// Running counter used while cards are spawned; after ShowPlayerMessageCards it equals the
    /// number of cards shown.
    /// </summary>
    public int cardIndex;

    /// <summary>
    /// One-time setup that must run before Enter: it fetches the accessors and the UI objects every
    /// other method uses, and creates the card pool.
    /// </summary>
    public override void Init()
    {


        isOpenEquip2Image = false;
        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
        gameAssetsAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gameAssetsAccessor;
        propertiesReader = new PropertiesReader(GameDateLoad.Instance._dicAllWords);
        // careerId is read again in Enter, so a career chosen after Init is still picked up.
        this.careerId = this.gamePropertiesAccessor.Value.GetSelectedCareerId();
        this.GetRenderCardDeckProperties();


        // Seeds GameLocalDataInfo with properties built from the accessor's current value;
        // UpdateGameProperties later replaces this object on every list click.
        GameLocalDataInfo.Instance.GameProperties = UpdateGamePropertiesScr.UpdateGameProperties(gamePropertiesAccessor.Value);
        UnityEngine.Debug.Log("本地数据giftGroup：" + GameLocalDataInfo.Instance.GameProperties.GetCareerDeck(careerId).giftGroup);
        UnityEngine.Debug.Log("本地数据primaryHandGroup：" + GameLocalDataInfo.Instance.GameProperties.GetCareerDeck(careerId).primaryHandGroup);
        UnityEngine.Debug.Log("本地数据secondaryHandGroup：" + GameLocalDataInfo.Instance.GameProperties.GetCareerDeck(careerId).secondaryHandGroup);
        UnityEngine.Debug.Log("本地数据decoration：" + GameLocalDataInfo.Instance.GameProperties.GetCareerDeck(careerId).decoration);
        UnityEngine.Debug.Log("本地数据armor：" + GameLocalDataInfo.Instance.GameProperties.GetCareerDeck(careerId).armor);
        UnityEngine.Debug.Log("本地数据goods：" + GameLocalDataInfo.Instance.GameProperties.GetCareerDeck(careerId).goods);



        //UI物体获取
        Equip1Image = GetGo("Equip1Image");

        Equip2Image = GetGo("Equip2Image");

        CardPool = GetGo("CardPool");

        EquipmentCardParent = GetGo("EquipmentCardParent");

        EquipsText = GetGo("EquipsText");


        PlayerMessage = GetGo("PlayerMessage");

        Equipment = GetGo("Equipment");

        Content = GetGo("Content");

        // The option items are the children of Content's first child. Each item has an Image at
        // child 0, whose own child 0 is the selection marker, and a Text at child 1. ShowList
        // expects at least five items.
        ViewImages = Content.transform.GetChild(0);



        //button获取

        ExitButton = GetGo<Button>("ExitButton");

        GoButton = GetGo<Button>("GoButton");

        ConfirmButton = GetGo<Button>("ConfirmButton");

        BloodText = GetGo<Text>("BloodText");

        ActionText = GetGo<Text>("ActionText");


        //button 赋值


        TalentBtn = GetGo<Image>("Talent");


        MainHandBtn = GetGo<Image>("MainHand");

        OffHandBtn = GetGo<Image>("OffHand");

        AccessoriesBtn = GetGo<Image>("Accessories");

        ArmorBtn = GetGo<Image>("Armor");

        GoodsBtn = GetGo<Image>("Goods");

        AddEventOnBtn(GoButton, OnClickGoButton);

        AddEventOnBtn(ExitButton, OnClickExitButton);

        AddEventOnBtn(ConfirmButton, OnClickConfirmButton);



        //对象池初始化
        InitCardPool();

    }

    /// <summary>
    /// Runs on every opening of the panel: it resets the second panel, relabels the slots, re-reads
    /// the career and redraws totals and slot sprites from the accessor.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        GameLocalDataInfo.isOpenEquipUI = true;
        HideUIMessage();
        InitEquipsText();
        careerId = gamePropertiesAccessor.Value.GetSelectedCareerId();
        UpdatePlayerMessage(careerId);
        OpenPanle();
        UnityEngine.Debug.Log("第一次进入装备界面  careeID :" + careerId);
    }
    public override void Exit()
    {
        base.Exit();
    }
    public override void End()
    {


    }

    void InitEquipsText()
    {
        // Assumes EquipsText has at least six children; fewer makes GetChild throw.
        for (int i = 0; i < 6; i++)
        {
            EquipsText.transform.GetChild(i).GetComponent<Text>().text = EquipsNameText[i];
        }
    }

    /// <summary>
    /// Reads the current career's card deck from the asset data into a local.
    /// </summary>
    void GetRenderCardDeckProperties()
    {
        CardDeckProperties cardDeckProperties = new CardDeckProperties();
        cardDeckProperties = gameAssetsAccessor.Value.GetCareerProperties(careerId).cardDeck;
    }

    /// <summary>
    /// Shows the career's total life and action points as computed from the saved properties plus
    /// the asset data.
    /// </summary>
    void UpdatePlayerMessage(int careerId)
    {
        int life = gamePropertiesAccessor.Value.GetCareerLifeTotal(careerId, gameAssetsAccessor);
        int action = gamePropertiesAccessor.Value.GetCareerActionTotal(careerId, gameAssetsAccessor);
        BloodText.text = life.ToString();
        ActionText.text = action.ToString();

    }


    #region PlayerMessage 的点击按钮

    /// <summary>
    /// Entry point for the three card-group slots (Talent, MainHand, OffHand). equipCareerDeck is
    /// derived from the button's name, so the button names must be exactly those the Get… lookups
    /// switch on.
    /// </summary>
    public void OnClickPlayerMessageButton(Button button)
    {

        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenZhuangpei2, 1f);


        StartCoroutine(OpenEquip2());
        isOpenEquip2Image = true;
        OpenPlayerMessageUI(button);
        equipCareerDeck = GetCareeDeckButton(button);
    }



    /// <summary>
    /// Fills the list from the owned card groups, returns any previously spawned cards to the pool,
    /// then lays out the cards of the group currently on the slot, using the slot button's own
    /// sprite as the key.
    /// </summary>
    void OpenPlayerMessageUI(Button button)
    {
        this.PlayerMessage.SetActive(true);
        UnityEngine.Debug.Log("button.GetComponent<Image>().sprite.name   " + button.GetComponent<Image>().sprite.name);
        this.ShowList(GetEquip2ImageIDList(button), this.GetEquip2ImagePathList(button), button.GetComponent<Image>().sprite.name, gamePropertiesAccessor.Value.GetCareerGameProgress(careerId).ownedCardGroups, GetEquip2NameList(button));
        //对象池拿出卡牌
        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("PlayerCardEquip");
        this.gameAssetsAccessor.Value.GetPlayerCardsByGroupId(this.careerId, this.GetPlayerMessageID(button.transform));
        this.ShowPlayerMessageCards(button.transform);
        MonoSingleton<SDKmanager>.Instance.SendEvent2TalkingDataByBtnName(button.name);

    }



    /// <summary>
    /// Handles a list click for a card-group slot. It clears the marker and resets the scale on
    /// every item, marks the clicked one, and replaces the shown cards with the clicked group's
    /// cards. The Image is child 0 of the clicked item, so IDs are read from that child.
    /// </summary>
    void OnClickMessageButton(Button button)
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickEquip, 1f);

        foreach (Transform item in ViewImages)
        {
            item.GetChild(0).GetChild(0).gameObject.SetActive(false);
            item.localScale = Vector3.one;
        }
        button.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        //对象池拿出卡牌
        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("PlayerCardEquip");
        ShowPlayerMessageCards(button.transform.GetChild(0));

        int thisPlayerMessageID = GetPlayerMessageID(button.transform.GetChild(0));

        UnityEngine.Debug.Log(" thisPlayerMessageID :" + thisPlayerMessageID);




    }

    /// <summary>
    /// Writes the clicked option's ID into the deck field chosen by equipCareerDeck. It starts from
    /// the properties that UpdateGamePropertiesScr builds from the accessor's current value, not
    /// from the object stored in GameLocalDataInfo by an earlier call. Card-group fields take
    /// GetPlayerMessageID and equipment fields take GetEquipMentID, both keyed on the clicked
    /// item's sprite name.
    /// </summary>
    void UpdateGameProperties(Button button)
    {
        GameProperties gameproperties = UpdateGamePropertiesScr.UpdateGameProperties(gamePropertiesAccessor.Value);

        for (int i = 0; i < gameproperties.playerProperties.decks.Count; i++)
        {
            // Every deck whose careerId matches is updated.
            if (gameproperties.playerProperties.decks[i].careerId == careerId)
            {
                CareerDeck careerDeck = gameproperties.playerProperties.decks[i];
                switch (equipCareerDeck)
                {
                    case EquipCareerDeck.giftGroup:
                        careerDeck.giftGroup = GetPlayerMessageID(button.transform.GetChild(0));
                        break;
                    case EquipCareerDeck.primaryHandGroup:
                        careerDeck.primaryHandGroup = GetPlayerMessageID(button.transform.GetChild(0));
                        break;
                    case EquipCareerDeck.secondaryHandGroup:
                        careerDeck.secondaryHandGroup = GetPlayerMessageID(button.transform.GetChild(0));
                        break;
                    case EquipCareerDeck.decoration:
                        careerDeck.decoration = GetEquipMentID(button.transform.GetChild(0));
                        break;
                    case EquipCareerDeck.armor:
                        careerDeck.armor = GetEquipMentID(button.transform.GetChild(0));
                        break;
                    case EquipCareerDeck.goods:
                        careerDeck.goods = GetEquipMentID(button.transform.GetChild(0));
                        break;
                    case EquipCareerDeck.none:
                        UnityEngine.Debug.Log("点击列表中按钮赋值出错");
                        break;
                    default:
                        break;
                }
                // The edited deck is assigned back into the list; if CareerDeck is a value type,
                // changes to the local copy would otherwise be lost.
                gameproperties.playerProperties.decks[i] = careerDeck;
                gameproperties.UpdateFirstCareerLife(1);
            }
        }
        GameLocalDataInfo.Instance.GameProperties = gameproperties;

    }
    /// <summary>
    /// Spawns one pooled card per ID in the group and places it on the matching slot of the layout
    /// chosen by card count.
    /// </summary>
    void ShowPlayerMessageCards(Transform button)
    {
        List<int> cardIds = gameAssetsAccessor.Value.GetPlayerCardsByGroupId(careerId, GetPlayerMessageID(button));
        cardIndex = 0;
        SiblingParentIndexList.Clear();
        CardRotationList.Clear();

        UnityEngine.Debug.Log("this.GetPlayerMessageID(button)  :" + GetPlayerMessageID(button));
        UnityEngine.Debug.Log("！！！！！！！cards     ：" + cardIds.Count);
        // Enumerating a Transform yields its direct children in sibling order, so card i lands on
        // layout child i.
        foreach (Transform item in PlayerCardsNumForTransform(button))
        {

            // PlayerCardsNumForTransform must be called before the first id lookup, because it
            // also activates the layout. The layout's child count has to equal the number of ids,
            // or cardIds[cardIndex] goes out of range. A null layout (unknown card count) throws when
            // the loop enumerates it.
            PlayerCardProperties cardProperty = gameAssetsAccessor.Value.GetPlayerCardProperties(cardIds[cardIndex])[0];

            GameObject card = MonoSingleton<QPoolSingleton>.Instance.SpawnGo("PlayerCardEquip");
            card.transform.parent = EquipmentCardParent.transform;
            card.transform.localPosition = item.localPosition;
            // The int overload of Random.Range excludes its maximum, so each card gets a
            // whole-degree tilt from -15 to 14.
            card.transform.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-15, 15));
            // Sibling order follows spawn order, so card 0 draws beneath the later cards; the
            // index and rotation are kept in the static lists so they can be looked up by card
            // index.
            card.transform.SetSiblingIndex(cardIndex);
            card.GetComponent<PlayerCardEquipShowUI>().Init(cardProperty);
            card.GetComponent<PlayerCardEquipShowUI>().index = cardIndex;
            SiblingParentIndexList.Add(cardIndex);
            CardRotationList.Add(card.transform.localRotation);
            cardIndex++;
        }

    }

    /// <summary>
    /// Registers the "PlayerCardEquip" pool under CardPool with a count argument of 10. The same
    /// name is the key for every SpawnGo and DisSpawnGo call in this class.
    /// </summary>
    void InitCardPool()
    {
        Transform parent = CardPool.transform;
        string name = "PlayerCardEquip";
        string path = "Prefabs/Card/PlayerCardEquipment";
        GameObject cardEquip = Resources.Load<GameObject>(path);
        MonoSingleton<QPoolSingleton>.Instance.AddSpawnPool(name, 10, cardEquip, parent);
    }

    /// <summary>
    /// Hides every layout under PlayerMessage and activates and returns the one sized for the
    /// group's card count: child 0 for 4 cards, 1 for 5, 2 for 6, 3 for 7. For example,
    /// talent-Assassinate gives ID 5, which has 7 cards, so child 3 is used. Any other count logs
    /// an error and returns null.
    /// </summary>
    Transform PlayerCardsNumForTransform(Transform button)
    {

        foreach (Transform item in this.PlayerMessage.transform)
        {
            item.gameObject.SetActive(false);
        }
        switch (GetCardsNum(GetPlayerMessageID(button)))
        {
            case 4:
                this.PlayerMessage.transform.GetChild(0).gameObject.SetActive(true);
                return this.PlayerMessage.transform.GetChild(0);
            case 5:
                this.PlayerMessage.transform.GetChild(1).gameObject.SetActive(true);
                return this.PlayerMessage.transform.GetChild(1);
            case 6:
                this.PlayerMessage.transform.GetChild(2).gameObject.SetActive(true);
                return this.PlayerMessage.transform.GetChild(2);
            case 7:
                this.PlayerMessage.transform.GetChild(3).gameObject.SetActive(true);
                return this.PlayerMessage.transform.GetChild(3);
            default:
                UnityEngine.Debug.LogError("卡组显示出错");
                return null;
        }
    }


    #endregion


    #region Equipment的点击按钮


    /// <summary>
    /// Entry point for the three equipment slots. It mirrors OnClickPlayerMessageButton but lists
    /// owned equipment and shows description text instead of cards.
    /// </summary>
    public void OnClickEquipButton(Button button)
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.OpenZhuangpei2, 1f);

        UnityEngine.Debug.Log(button.GetComponent<Image>().sprite.name);
        StartCoroutine(OpenEquip2());
        isOpenEquip2Image = true;
        OpenEquipUI(button);

        equipCareerDeck = GetCareeDeckButton(button);
    }
    /// <summary>
    /// Passing ownedEquipments from the same accessor call chain is what makes ShowList prepend the
    /// empty option.
    /// </summary>
    void OpenEquipUI(Button button)
    {
        this.Equipment.SetActive(true);
        this.ShowList(GetEquip2ImageIDList(button), this.GetEquip2ImagePathList(button), button.GetComponent<Image>().sprite.name, gamePropertiesAccessor.Value.GetCareerGameProgress(careerId).ownedEquipments, GetEquip2NameList(button));
        this.ShowEquipmentText(button.transform);
    }
    /// <summary>
    /// Handles a list click for an equipment slot: it moves the marker to the clicked item and
    /// shows that item's description.
    /// </summary>
    void OnClickEquipmentButton(Button button)
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickEquip, 1f);
        foreach (Transform item in ViewImages)
        {
            item.GetChild(0).GetChild(0).gameObject.SetActive(false);
            item.localScale = Vector3.one;
        }
        button.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
        this.ShowEquipmentText(button.transform.GetChild(0));
        int thisEquipmentMessageID = GetEquipMentID(button.transform.GetChild(0));
        MonoSingleton<SDKmanager>.Instance.SendEvent2TalkingDataByBtnName(button.name);
        
    }

    /// <summary>
    /// ID 0 (Null, Null1 or any unknown sprite name) shows a fixed placeholder instead of querying
    /// PropertiesReader. The text goes to the first Text component found on Equipment or its
    /// children.
    /// </summary>
    void ShowEquipmentText(Transform button)
    {
        if (GetEquipMentID(button) != 0)
        {
            this.Equipment.GetComponentInChildren<Text>().text = this.propertiesReader.GetEquipmentProperties(GetEquipMentID(button)).ShowText;
        }
        else
        {
            this.Equipment.GetComponentInChildren<Text>().text = "无";
        }
    }

    #endregion



    /// <summary>
    /// 点击Content 中的Image
    /// </summary>
    /// <param name="button"></param>
    public void OnClikcButtonInContent(Button button)
    {

        // Routes by the slot opened last. The three card-group slots share one path and the three
        // equipment slots share the other; both then store the choice through
        // UpdateGameProperties.
        button.transform.DOScale(1.2f, 0.1f);
        switch (equipCareerDeck)
        {
            case EquipCareerDeck.giftGroup:
                OnClickMessageButton(button);
                UpdateGameProperties(button);
                break;
            case EquipCareerDeck.primaryHandGroup:
                OnClickMessageButton(button);
                UpdateGameProperties(button);
                break;
            case EquipCareerDeck.secondaryHandGroup:
                OnClickMessageButton(button);
                UpdateGameProperties(button);
                break;
            case EquipCareerDeck.decoration:
                OnClickEquipmentButton(button);
                UpdateGameProperties(button);
                break;
            case EquipCareerDeck.armor:
                OnClickEquipmentButton(button);
                UpdateGameProperties(button);
                break;
            case EquipCareerDeck.goods:
                OnClickEquipmentButton(button);
                UpdateGameProperties(button);
                break;
            case EquipCareerDeck.none:

                break;
            default:
                break;
        }


    }



    /// <summary>
    /// Rebuilds the option list for one slot. openList and Imagepath are the slot's parallel ID and
    /// path lists, equipmentNames is indexed the same way, GameProgressOwned gives the IDs the
    /// player owns, and buttonSpriteName is the slot's current sprite, used to highlight the
    /// equipped option.
    /// </summary>
    void ShowList(List<int> openList, List<string> Imagepath, string buttonSpriteName, List<int> GameProgressOwned, List<string> equipmentNames)
    {
        // Every item starts active, locked, with the placeholder sprite at entry 12 of the shared
        // image path table and its Button disabled. Only owned options are unlocked below.
        this.AllContentChlidrenImageOpen();

        List<int> lIsTestGameController = new List<int>();

        // List == List compares references, so 0 (the empty option) is prepended only when the
        // list passed in is the same object as the one returned by this call.
        if (GameProgressOwned == gamePropertiesAccessor.Value.GetCareerGameProgress(careerId).ownedEquipments)
        {
            lIsTestGameController.Add(0);
        }
        foreach (int item in GameProgressOwned)
        {
            lIsTestGameController.Add(item);
        }

        List<string> lpath = new List<string>();
        List<string> lname = new List<string>();

        // Options follow the order of the owned list, not the order of the path list. For example,
        // owned armor {3, 1} becomes {0, 3, 1} and shows Null, GuiYiPF, LuZhePF. Owned IDs absent
        // from openList are skipped.
        foreach (int item in lIsTestGameController)
        {
            if (openList.Contains(item))
            {
                lpath.Add(Imagepath[openList.IndexOf(item)]);
                lname.Add(equipmentNames[openList.IndexOf(item)]);
            }
        }


        // Sizing depends on how many options the slot has in total, not on how many are owned.
        // With 3 options, items 3 and 4 are hidden; with 4, item 4 is hidden; with 5, all stay.
        // Any other count leaves everything visible and the content size unchanged.
        switch (Imagepath.Count)
        {
            case 3:
                ViewImages.GetChild(3).gameObject.SetActive(false);
                ViewImages.GetChild(4).gameObject.SetActive(false);
                this.Content.GetComponent<RectTransform>().sizeDelta = new Vector2(1030, 500);
                break;
            case 4:
                ViewImages.GetChild(4).gameObject.SetActive(false);
                this.Content.GetComponent<RectTransform>().sizeDelta = new Vector2(1418, 500);
                break;
            case 5:
                this.Content.GetComponent<RectTransform>().sizeDelta = new Vector2(1768, 500);
                break;
            default:
                break;
        }
        for (int i = 0; i < lpath.Count; i++)
        {
            ViewImages.GetChild(i).GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(lpath[i]);
            ViewImages.GetChild(i).GetComponent<Button>().enabled = true;
            ViewImages.GetChild(i).GetChild(1).GetComponent<Text>().text = lname[i];
        }
        lpath.Clear();
        lname.Clear();
        lIsTestGameController.Clear();

        // Highlights the first item whose sprite matches the slot's sprite, then stops. A slot
        // showing Null1 (which GetEquipMentID also maps to 0) highlights the Null item instead.
        // That branch does not return, so the loop goes on to later items.
        foreach (Transform item in ViewImages)
        {
            if (item.GetChild(0).GetComponent<Image>().sprite.name == buttonSpriteName)
            {
                item.GetChild(0).GetChild(0).gameObject.SetActive(true);
                item.DOScale(1.2f, 0.1f);
                return;
            }
            else if (buttonSpriteName == "Null1" && item.GetChild(0).GetComponent<Image>().sprite.name == "Null")
            {
                item.GetChild(0).GetChild(0).gameObject.SetActive(true);
                item.DOScale(1.2f, 0.1f);
            }
        }


    }


    /// <summary>
    /// Sets the six slot sprites from the accessor's current career deck. Each stored ID must
    /// appear in its slot's ID list: IndexOf returns -1 otherwise, and indexing a path list with -1
    /// throws.
    /// </summary>
    void OpenPanle()
    {
        int gift = gamePropertiesAccessor.Value.GetCareerDeck(careerId).giftGroup;
        int primaryHand = gamePropertiesAccessor.Value.GetCareerDeck(careerId).primaryHandGroup;
        int secondaryHand = gamePropertiesAccessor.Value.GetCareerDeck(careerId).secondaryHandGroup;
        int decoration = gamePropertiesAccessor.Value.GetCareerDeck(careerId).decoration;
        int armor = gamePropertiesAccessor.Value.GetCareerDeck(careerId).armor;
        int goods = gamePropertiesAccessor.Value.GetCareerDeck(careerId).goods;
        TalentBtn.sprite = Resources.Load<Sprite>(TalentChildrenPath[TalentID.IndexOf(gift)]);
        MainHandBtn.sprite = Resources.Load<Sprite>(MainHandChildrenPath[MainHandID.IndexOf(primaryHand)]);
        OffHandBtn.sprite = Resources.Load<Sprite>(OffHandChildrenPath[OffHandID.IndexOf(secondaryHand)]);
        // Index 0 (ID 0) shows entry 13 of the shared image path table instead of the slot's Null
        // path; the same rule holds for armor and goods below.
        if (AccessoriesID.IndexOf(decoration) == 0)
        {
            AccessoriesBtn.sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[13]);
        }
        else
        {
            AccessoriesBtn.sprite = Resources.Load<Sprite>(AccessoriesChildrenPath[AccessoriesID.IndexOf(decoration)]);
        }
        if (ArmorID.IndexOf(armor) == 0)
        {
            ArmorBtn.sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[13]);
        }
        else
        {
            ArmorBtn.sprite = Resources.Load<Sprite>(ArmorChildrenPath[ArmorID.IndexOf(armor)]);
        }


        if (GoodsID.IndexOf(goods) == 0)
        {
            GoodsBtn.sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[13]);
        }
        else
        {
            GoodsBtn.sprite = Resources.Load<Sprite>(GoodsChildrenPath[GoodsID.IndexOf(goods)]);
        }

    }

    /// <summary>
    /// Resets every option item to the locked state before ShowList unlocks the owned ones.
    /// </summary>
    void AllContentChlidrenImageOpen()
    {
        foreach (Transform item in ViewImages)
        {
            item.gameObject.SetActive(true);
            item.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[12]);
            item.GetChild(1).GetComponent<Text>().text = "未解锁";
            item.GetComponent<Button>().enabled = false;
        }
    }



    //获得的图片的路径
    List<string> GetEquip2ImagePathList(Button button)
    {
        // Returns null for any other button name; ShowList would then fail when it reads Count.
        switch (button.name)
        {
            case "Talent":
                return TalentChildrenPath;
            case "MainHand":
                return MainHandChildrenPath;
            case "OffHand":
                return OffHandChildrenPath;
            case "Accessories":
                return AccessoriesChildrenPath;
            case "Armor":
                return ArmorChildrenPath;
            case "Goods":
                return GoodsChildrenPath;
            default:
                return null;
        }
    }

    List<string> GetEquip2NameList(Button button)
    {
        switch (button.name)
        {
            case "Talent":
                return EquipName.TalentChildrenName;
            case "MainHand":
                return EquipName.MainHandChildrenName;
            case "OffHand":
                return EquipName.OffHandChildrenName;
            case "Accessories":
                return EquipName.AccessoriesChildrenName;
            case "Armor":
                return EquipName.ArmorChildrenName;
            case "Goods":
                return EquipName.GoodsChildrenName;
            default:
                return null;
        }
    }
    List<int> GetEquip2ImageIDList(Button button)
    {
        switch (button.name)
        {
            case "Talent":
                return TalentID;
            case "MainHand":
                return MainHandID;
            case "OffHand":
                return OffHandID;
            case "Accessories":
                return AccessoriesID;
            case "Armor":
                return ArmorID;
            case "Goods":
                return GoodsID;
            default:
                return null;
        }
    }

    /// <summary>
    /// Maps a slot button name to the deck field a later list click will write; any other name
    /// gives none, which makes list clicks do nothing.
    /// </summary>
    EquipCareerDeck GetCareeDeckButton(Button button)
    {
        switch (button.name)
        {
            case "Talent":
                return EquipCareerDeck.giftGroup;
            case "MainHand":
                return EquipCareerDeck.primaryHandGroup;
            case "OffHand":
                return EquipCareerDeck.secondaryHandGroup;
            case "Accessories":
                return EquipCareerDeck.decoration;
            case "Armor":
                return EquipCareerDeck.armor;
            case "Goods":
                return EquipCareerDeck.goods;
            default:
                UnityEngine.Debug.Log("根据按钮获得装配界面装配种类出错");
                return EquipCareerDeck.none;
        }
    }

    /// <summary>
    /// 天赋类玩家数据
    /// </summary>
    int GetPlayerMessageID(Transform buttonTexName)
    {
        // IDs here must agree with the slot ID lists and with GetCardsNum. An unknown sprite name
        // gives 10, which GetCardsNum maps to 2 cards; no layout exists for 2, so
        // PlayerCardsNumForTransform returns null.
        switch (buttonTexName.GetComponent<Image>().sprite.name)
        {
            case "talent-Combat"://格斗
                return 1;
            case "talent-SinisterStrike":
                return 4;
            case "talent-Assassinate"://暗杀
                return 5;
            case "weapon-SingleHandDagger"://单手匕首
                return 2;
            case "weapon-Dagger"://匕首
                return 6;
            case "weapon-AtrocityDagger"://残暴匕首
                return 7;
            case "weapon-EmptyHanded":
                return 3;
            case "weapon-Luna":
                return 8;
            case "weapon-Hval":
                return 9;
            default:
                UnityEngine.Debug.LogError("玩家天赋类ID返回出错");
                return 10;
        }

    }

    /// <summary>
    /// 天赋类卡组卡牌数量
    /// </summary>
    int GetCardsNum(int playerMessageID)
    {
        // Card count per group ID. It must equal both the length of the ID list returned by
        // GetPlayerCardsByGroupId and the child count of the chosen layout, since
        // ShowPlayerMessageCards indexes one by the other.
        switch (playerMessageID)
        {
            case 1:
                return 6;
            case 2:
                return 5;
            case 3:
                return 4;
            case 4:
                return 6;
            case 5:
                return 7;
            case 6:
                return 5;
            case 7:
                return 5;
            case 8:
                return 4;
            case 9:
                return 4;
            case 10:
                UnityEngine.Debug.LogError("出现初始卡，错误");
                return 2;
            default:
                UnityEngine.Debug.LogError("天赋类组卡牌张数出错");
                return 0;
        }

    }

    /// <summary>
    /// 装备类玩家数据
    /// </summary>
    int GetEquipMentID(Transform buttonTexName)
    {
        // Sprite name to equipment ID. Null and Null1 both give 0, meaning empty, and so does any
        // unknown name after an error is logged.
        switch (buttonTexName.GetComponent<Image>().sprite.name)
        {
            case "Null"://空
                return 0;
            case "Null1":
                return 0;
            case "GuangYaoSZ"://饰品1
                return 5;
            case "ShiXinZheJZ"://饰品2
                return 6;
            case "AnLingDZ"://饰品3
                return 7;
            case "LuZhePF":
                return 1;
            case "PanJunDP":
                return 2;
            case "GuiYiPF":
                return 3;
            case "YouLongPJ":
                return 4;
            case "LiLiangHJ":
                return 8;
            case "DuYaoGuan":
                return 9;
            case "BuWenDingHHW":
                return 10;
            case "FuHuaZY":
                return 11;

            default:
                UnityEngine.Debug.LogError("玩家天赋类ID返回出错");
                return 0;
        }

    }




    /// <summary>
    /// Returns the screen to slot view: all markers off, item scales reset, all card layouts
    /// hidden, and the card, equipment and second panels turned off at once without a slide.
    /// </summary>
    void HideUIMessage()
    {
        foreach (Transform item in ViewImages)
        {
            item.GetChild(0).GetChild(0).gameObject.SetActive(false);
            item.localScale = Vector3.one;
        }
        foreach (Transform item in PlayerMessage.transform)
        {
            item.gameObject.SetActive(false);
        }
        this.PlayerMessage.SetActive(false);
        this.Equipment.SetActive(false);
        Equip2Image.SetActive(false);
    }




    #region Button点击事件
    /// <summary>
    /// Closes the second panel with a slide, returns the spawned cards, saves, then refreshes the
    /// accessor. UpdatePlayerMessage and OpenPanle read through the accessor, so they run after
    /// Refresh to show the refreshed values.
    /// </summary>
    private void OnClickConfirmButton()
    {


        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.CloseZhuangpei2, 1f);


        StartCoroutine(CloseEquip2());
        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("PlayerCardEquip");
        Singleton<QSaveSingleton>.Instance.SaveData();

        gamePropertiesAccessor.Refresh();
        UpdatePlayerMessage(careerId);
        OpenPanle();
        isOpenEquip2Image = false;

    }
    /// <summary>
    /// With the second panel open, it hides the panel at once and redraws the slots from the
    /// accessor without saving; the GameProperties last stored by UpdateGameProperties stays in
    /// GameLocalDataInfo. With the panel closed, it opens the career selection window.
    /// </summary>
    void OnClickExitButton()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1, 1f);

        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("PlayerCardEquip");

        if (isOpenEquip2Image)
        {
            HideUIMessage();
            OpenPanle();
            isOpenEquip2Image = false;
        }
        else
        {
            MonoSingleton<QUISingleton>.Instance.OpenPanel<ChooseCareerUI>(ePanelType.Window);
        }

    }

    /// <summary>
    /// Opens the level selection window, reports the accessor's current deck to the SDK, and calls
    /// UpdateFirstCareerLife(1) on the GameProperties held in GameLocalDataInfo.
    /// </summary>
    private void OnClickGoButton()
    {

        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1, 1f);

        MonoSingleton<QUISingleton>.Instance.OpenPanel<ChoiceLevelUI>(ePanelType.Window);
        UpdatePlayerMessage(careerId);
        MonoSingleton<SDKmanager>.Instance.RecordEquipUse(gamePropertiesAccessor.Value.GetCareerDeck(careerId));
        GameLocalDataInfo.Instance.GameProperties.UpdateFirstCareerLife(1);

    }




    /// <summary>
    /// Starts the panel off to the side at x = 1070 and tweens it to x = 2.5 over 0.3 s. The
    /// coroutine only yields once, because the DOTween tween runs on its own.
    /// </summary>
    IEnumerator OpenEquip2()
    {
        Equip2Image.SetActive(true);
        Equip2Image.transform.localPosition = new Vector3(1070, -120, 0);
        Equip2Image.transform.DOLocalMoveX(2.5f, 0.3f);
        yield return 0;

    }

    /// <summary>
    /// Waits the same 0.3 s as the slide-out tween before HideUIMessage, so the panel is
    /// deactivated only after it has moved away.
    /// </summary>
    IEnumerator CloseEquip2()
    {
        Equip2Image.transform.DOLocalMoveX(1070, 0.3f);
        yield return new WaitForSeconds(0.3f);
        HideUIMessage();
    }
    #endregion



}
