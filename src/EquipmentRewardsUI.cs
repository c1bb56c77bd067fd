/*
 * Runs the reward panel: it reads the card group and equipment reward id lists held by CombatUI,
 * shows up to two swaying reward slots, and lets the player click a slot to preview it. A preview
 * turns the slot's sprite name back into an id through the EquipmentImagePath tables. It then
 * shows either the equipment's text or a fanned layout of the group's cards, spawned from a pool.
 * OK opens a yes/no choice. Either answer records the previewed reward as owned for the selected
 * career, and Yes also puts it into that career's deck slot. The data is then saved and the panel
 * opens the next window.
 */
using UnityEngine;
using System.Collections;
using System;
using static GameState;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using DG.Tweening;

public class EquipmentRewardsUI : QUIPanel
{
    GameObject All;
    GameObject ChoiceUI;
    GameObject CardPool;

    /// <summary>
    /// Each reward slot uses child 0 as the selected highlight, child 1 as its button and child 2
    /// as its icon, as Init and HideAll rely on.
    /// </summary>
    GameObject Reward1;
    GameObject Reward2;
    List<GameObject> RewardsList;
    Button Reward1Button;
    Button Reward2Button;
    Image Reward1Image;
    Image Reward2Image;
    List<Image> RewardImageList;
    GameObject ExplainJian;
    GameObject CardsPos;
    Text InstructionText;
    Image EquipImage;
    Button OKButton;
    Button YesButton;
    Button NoButton;

    GamePropertiesAccessor gamePropertiesAccessor;
    GameAssetsAccessor gameAssetsAccessor;


    int careerId;
    PropertiesReader propertiesReader;
    /// <summary>
    /// Counts how many of the two reward lists are non-empty (0, 1 or 2), not how many reward ids
    /// there are.
    /// </summary>
    int rewardNum;
    /// <summary>
    /// Position of the next card in CardsShow. It is reset to 0 on each call and serves as list
    /// index, sibling index and card index.
    /// </summary>
    public int cardIndex;
    /// <summary>
    /// Both lists are replaced in GetRewards by the lists CombatUI holds, so these initial empty
    /// lists only exist before the first Enter.
    /// </summary>
    List<int> GetcardGroupRewards = new List<int>();
    List<int> GetequipmentRewards = new List<int>();

    public override void Init()
    {
        All = GetGo(nameof(All));
        propertiesReader = new PropertiesReader(Singleton<GameDateLoad>.Instance._dicAllWords);

        ChoiceUI = GetGo(nameof(ChoiceUI));
        CardPool = GetGo(nameof(CardPool));
        Reward1 = GetGo(nameof(Reward1));
        Reward2 = GetGo(nameof(Reward2));
        Reward1Button = Reward1.transform.GetChild(1).GetComponent<Button>();
        Reward2Button = Reward2.transform.GetChild(1).GetComponent<Button>();
        Reward1Image = Reward1.transform.GetChild(2).GetComponent<Image>();
        Reward2Image = Reward2.transform.GetChild(2).GetComponent<Image>();
        ExplainJian = GetGo(nameof(ExplainJian));
        CardsPos = GetGo(nameof(CardsPos));

        InstructionText = GetGo<Text>(nameof(InstructionText));
        EquipImage = GetGo<Image>(nameof(EquipImage));
        OKButton = GetGo<Button>(nameof(OKButton));
        YesButton = GetGo<Button>(nameof(YesButton));
        NoButton = GetGo<Button>(nameof(NoButton));

        RewardImageList = new List<Image> { Reward1Image, Reward2Image };
        RewardsList = new List<GameObject> { Reward1, Reward2 };
        gamePropertiesAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gamePropertiesAccessor;
        gameAssetsAccessor = MonoSingleton<TestGameController>.Instance.GetGameState.gameAssetsAccessor;

        propertiesReader = new PropertiesReader(Singleton<GameDateLoad>.Instance._dicAllWords);
        // careerId is read once here, so every later reward is filed under the career that was
        // selected when the panel was set up.
        careerId = gamePropertiesAccessor.Value.GetSelectedCareerId();

        AddEventOnBtn(Reward1Button, () =>
        {
            OnClickReward1Button();
        });
        AddEventOnBtn(Reward2Button, () =>
        {
            OnClickReward2Button();
        });
        AddEventOnBtn(OKButton, () =>
        {
            OnClickOKButton();
        });
        AddEventOnBtn(YesButton, () =>
        {
            OnClickYesButton();
        });
        AddEventOnBtn(NoButton, () =>
        {
            OnClickNoButton();
        });


        // The card pool is registered once, here, so every later Enter can spawn preview cards
        // from it.
        InitCardPool();

    }

    public override void Enter()
    {
        base.Enter();
        StartCoroutine(MoveStart());
        // Order matters: GetRewards fixes the slot count and layout, ShowReward loads the icons,
        // and only then can the preselect of slot 1 read Reward1Image's sprite.
        GetRewards();
        ShowReward();
        // Previewing the first slot right away also sets EquipImage, so OK followed by Yes or No
        // works even without a click.
        OnClickReward1Button();
    }

    IEnumerator MoveStart()
    {
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.GetEquipReward);
        OKButton.transform.localScale = Vector3.zero;
        // The panel drops from y 1600 to -90 in 0.1 s, then settles at 0 in 0.04 s, while the OK
        // button pops from scale 0 to 1.3 and back to 1.
        All.transform.localPosition = new Vector3(0, 1600, 0);
        All.transform.DOLocalMoveY(-90, 0.1f);
        yield return new WaitForSeconds(0.1f);
        All.transform.DOLocalMoveY(0, 0.04f);
        OKButton.transform.DOScale(1.3f, 0.02f);
        yield return new WaitForSeconds(0.02f);
        OKButton.transform.DOScale(1f, 0.03f);


    }

    public override void Exit()
    {
        base.Exit();
    }

    public override void End()
    {
    }

    private void GetRewards()
    {
        // Reset because Enter runs this on every visit to the panel.
        rewardNum = 0;
        // Only references to CombatUI's lists are taken, so any later change to those lists also
        // shows here.
        GetcardGroupRewards = CombatUI.cardGroupRewards;
        GetequipmentRewards = CombatUI.equipmentRewards;
        Reward1.SetActive(true);
        Reward2.SetActive(true);
        if (GetcardGroupRewards != null && GetcardGroupRewards.Count > 0)
        {
            rewardNum += 1;

        }
        if (GetequipmentRewards != null && GetequipmentRewards.Count > 0)
        {
            rewardNum += 1;
        }
        // The sway of an earlier visit stops here, so each slot runs only the sway started below.
        Reward1.transform.DOKill();
        Reward2.transform.DOKill();
        // With one reward list or none, only slot 1 is used. It rests at x -10, and From() starts
        // each loop at x 10, so it swings between 10 and -10 without end.
        if (rewardNum < 2)
        {
            Reward2.SetActive(false);
            Reward1.transform.localPosition = new Vector3(-10f, 420f, 0);
            Reward1.transform.DOLocalMoveX(10f, 0.8f).From().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);

        }
        else
        {
            Reward1.transform.localPosition = new Vector3(-210f, 420f, 0);
            // Two slots sit at about -200 and 200 and each sways 20 units.
            Reward1.transform.DOLocalMoveX(-190f, 0.8f).From().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);
            Reward2.transform.localPosition = new Vector3(190f, 420f, 0);
            Reward2.transform.DOLocalMoveX(210f, 0.8f).From().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutBack);
        }



    }
    private void ShowReward()
    {
        // With one non-empty list, only its first id is shown, and card groups take precedence.
        // With none, slot 1 keeps whatever sprite it had before.
        if (rewardNum < 2)
        {
            if (GetcardGroupRewards != null && GetcardGroupRewards.Count > 0)
            {
                // Indexing the EquipmentImagePath tables requires their Init methods to have run
                // and the id to be one of their keys.
                Reward1Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.cardGroupRewardsimagePath[GetcardGroupRewards[0]]);

            }
            else if (GetequipmentRewards != null && GetequipmentRewards.Count > 0)
            {
                Reward1Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[GetequipmentRewards[0]]);
            }
        }
        else
        {
            // Both lists are non-empty here. A single card group is paired with the first
            // equipment, while two or more card groups fill both slots and no equipment is shown.
            if (GetcardGroupRewards != null && GetcardGroupRewards.Count < 2)
            {
                Reward1Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.cardGroupRewardsimagePath[GetcardGroupRewards[0]]);
                Reward2Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[GetequipmentRewards[0]]);
            }
            else if (GetcardGroupRewards != null && GetcardGroupRewards.Count > 1)
            {
                Reward1Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.cardGroupRewardsimagePath[GetcardGroupRewards[0]]);
                Reward2Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.cardGroupRewardsimagePath[GetcardGroupRewards[1]]);
            }
            else
            {
                Reward1Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.cardGroupRewardsimagePath[GetequipmentRewards[0]]);
                Reward2Image.sprite = Resources.Load<Sprite>(EquipmentImagePath.cardGroupRewardsimagePath[GetequipmentRewards[1]]);
            }
        }

    }

    void ChoiceReward(Sprite sprite)
    {
        // Cards from an earlier preview go back to the pool before anything new is shown.
        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("PlayerCardEquipRewards");
        //匹配显示装备
        foreach (string name in EquipmentImagePath.equipmentRewardsimageName.Values)
        {
            if (name == sprite.name)
            {
                InstructionTextShow(GetDicKey(EquipmentImagePath.equipmentRewardsimageName, sprite.name));
            }
        }
        //显示卡牌组
        foreach (string name in EquipmentImagePath.cardGroupRewardsimageName.Values)
        {
            if (name == sprite.name)
            {
                CardsShow(GetDicKey(EquipmentImagePath.cardGroupRewardsimageName, sprite.name));
            }
        }


    }

    /// <summary>
    /// Does a reverse lookup by linear scan and returns the first key whose value equals the
    /// string; for example, GuiYiPF gives 3 in equipmentRewardsimageName. With no match it logs an
    /// error and returns 0.
    /// </summary>
    int GetDicKey(Dictionary<int, string> dic, string value)
    {
        foreach (KeyValuePair<int, string> PKD in dic)
        {
            if (PKD.Value.Equals(value))
            {
                return PKD.Key;
            }
        }
        Debug.LogError("返回字典Key出错");
        return 0;
    }

    void InstructionTextShow(int equipID)
    {
        InstructionText.gameObject.SetActive(true);
        // The id is an equipment key from equipmentRewardsimageName, passed to propertiesReader to
        // fetch that item's description text.
        InstructionText.text = propertiesReader.GetEquipmentProperties(equipID).ShowText;

    }


    /// <summary>
    /// Spawns one pooled card for each position child of the layout chosen by the group's card
    /// count. cardsList is indexed by cardIndex, so it needs at least that many ids.
    /// </summary>
    void CardsShow(int equipID)//此函数是卡组ID
    {
        CardsPos.SetActive(true);
        List<int> cardsList = gameAssetsAccessor.Value.GetPlayerCardsByGroupId(careerId, equipID);
        cardIndex = 0;
        // EquipUI's static lists are rebuilt in step with the spawned cards, so entry n holds the
        // sibling index and tilt of card n.
        EquipUI.SiblingParentIndexList.Clear();
        EquipUI.CardRotationList.Clear();
        foreach (Transform childTransform in PlayerCardsNumForTransform(equipID))
        {
            PlayerCardProperties playerCardProperties = gameAssetsAccessor.Value.GetPlayerCardProperties(cardsList[cardIndex])[0];
            GameObject PlayerCardUIGo = MonoSingleton<QPoolSingleton>.Instance.SpawnGo("PlayerCardEquipRewards");
            PlayerCardUIGo.transform.parent = CardPool.transform;
            PlayerCardUIGo.transform.localPosition = childTransform.localPosition;
            // Integer Random.Range excludes its upper bound, so each card tilts by a whole number
            // of degrees from -15 to 14.
            PlayerCardUIGo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-15, 15)));
            // Setting the sibling index to the card's position draws later cards over earlier
            // ones.
            PlayerCardUIGo.transform.SetSiblingIndex(cardIndex);
            PlayerCardUIGo.GetComponent<PlayerCardEquipShowUI>().Init(playerCardProperties);
            PlayerCardUIGo.GetComponent<PlayerCardEquipShowUI>().index = cardIndex;
            EquipUI.SiblingParentIndexList.Add(cardIndex);
            EquipUI.CardRotationList.Add(PlayerCardUIGo.transform.localRotation);
            cardIndex += 1;
        }
    }

    Transform PlayerCardsNumForTransform(int id)
    {

        // Every layout is hidden first, so only the one for this group's card count stays visible.
        foreach (Transform childTransfoem in CardsPos.transform)
        {
            childTransfoem.gameObject.SetActive(false);
        }

        // Counts 4 to 7 pick layouts 0 to 3; for example, group 2 has 7 cards and uses child 3.
        // Any other count logs an error and returns null.
        switch (GetCardsNum(id))
        {
            case 4:
                CardsPos.transform.GetChild(0).gameObject.SetActive(true);
                return CardsPos.transform.GetChild(0);
            case 5:
                CardsPos.transform.GetChild(1).gameObject.SetActive(true);
                return CardsPos.transform.GetChild(1);
            case 6:
                CardsPos.transform.GetChild(2).gameObject.SetActive(true);
                return CardsPos.transform.GetChild(2);
            case 7:
                CardsPos.transform.GetChild(3).gameObject.SetActive(true);
                return CardsPos.transform.GetChild(3);
            default:
                Debug.LogError("卡组显示出错");
                return null;
        }

    }

    int GetCardsNum(int playerMessageID)
    {
        // These are fixed card counts per group id. The count only picks a layout; the number of
        // cards actually spawned equals that layout's position children.
        switch (playerMessageID)
        {
            case 1:
                //战斗天赋
                return 6;
            case 2:
                //单手短剑
                return 7;
            case 3:
                //空手
                return 6;
            case 4:
                //影袭天赋
                return 5;
            case 5:
                //刺杀天赋
                return 4;
            case 6:
                //暗影匕首
                return 5;
            case 7:
                //残暴匕首
                return 5;
            case 8:
                //月亮祝福
                return 4;
            case 9:
                //瓦尔巴拉的荣光
                return 4;
            // Id 10 logs an error and returns 2, which no layout accepts, so
            // PlayerCardsNumForTransform then logs its own error as well.
            case 10:
                Debug.LogError("出现初始卡，错误");
                return 2;
            default:
                Debug.LogError("天赋类组卡牌张数出错");
                return 0;
        }
    }

    /// <summary>
    /// Sorts a group id into the deck slot it fills: 1, 4 and 5 are talent, 2, 6 and 7 main hand,
    /// 3, 8 and 9 off hand. Any other id is none and changes no slot in GetReward.
    /// </summary>
    CardGroupDeck GetCardGroupKind(int id)
    {
        switch (id)
        {
            case 1:
                return CardGroupDeck.giftGroup;
            case 2:
                return CardGroupDeck.primaryHandGroup;
            case 3:
                return CardGroupDeck.secondaryHandGroup;
            case 4:
                return CardGroupDeck.giftGroup;
            case 5:
                return CardGroupDeck.giftGroup;
            case 6:
                return CardGroupDeck.primaryHandGroup;
            case 7:
                return CardGroupDeck.primaryHandGroup;
            case 8:
                return CardGroupDeck.secondaryHandGroup;
            case 9:
                return CardGroupDeck.secondaryHandGroup;
            default:
                return CardGroupDeck.none;
        }
    }
    void InitCardPool()
    {
        Transform cardParent = CardPool.transform;
        string poolName = "PlayerCardEquipRewards";
        string prefabPath = "Prefabs/Card/PlayerCardEquipment";
        GameObject go = Resources.Load<GameObject>(prefabPath);
        // This pool name must match the one used by SpawnGo and DisSpawnGo elsewhere in this
        // class. The count of 10 passed here exceeds the largest layout of 7 cards.
        MonoSingleton<QPoolSingleton>.Instance.AddSpawnPool(poolName, 10, go, cardParent);
    }
    void GetReward(Image image, bool isUse)
    {
        // Edits go to the properties returned here. They reach storage only through the
        // assignment, save and refresh at the end of this method.
        GameProperties gamePropertiesTmp = UpdateGamePropertiesScr.UpdateGameProperties(gamePropertiesAccessor.Value);
        // The reward is found by matching the previewed sprite's name. Names in the table are
        // distinct, so at most one equipment id is handled.
        foreach (string name in EquipmentImagePath.equipmentRewardsimageName.Values)//此处的Key指装备ID
        {
            if (name == image.sprite.name)
            {
                //若采用则修改装备栏信息
                EquipmentProperties equipmentProperties = gameAssetsAccessor.Value.GetEquipmentProperties(GetDicKey(EquipmentImagePath.equipmentRewardsimageName, name));
                //使用时储存到玩家装备栏
                if (isUse)
                {
                    for (int i = 0; i < gamePropertiesTmp.playerProperties.decks.Count; i++)
                    {
                        if (gamePropertiesTmp.playerProperties.decks[i].careerId == careerId)
                        {
                            CareerDeck careerDeck = gamePropertiesTmp.playerProperties.decks[i];
                            // Only Armor, Decoration and Goods change a slot; any other type
                            // leaves the deck as it was.
                            switch (equipmentProperties.type)
                            {
                                case EquipType.Armor:
                                    //护甲
                                    if (gamePropertiesTmp.playerProperties.decks[i].careerId == careerId)
                                    {
                                        careerDeck.armor = GetDicKey(EquipmentImagePath.equipmentRewardsimageName, name);

                                    }
                                    break;
                                case EquipType.Decoration:
                                    if (gamePropertiesTmp.playerProperties.decks[i].careerId == careerId)
                                    {
                                        careerDeck.decoration = GetDicKey(EquipmentImagePath.equipmentRewardsimageName, name);

                                    }
                                    break;
                                case EquipType.Goods:
                                    if (gamePropertiesTmp.playerProperties.decks[i].careerId == careerId)
                                    {
                                        careerDeck.goods = GetDicKey(EquipmentImagePath.equipmentRewardsimageName, name);

                                    }
                                    break;
                                default:
                                    break;
                            }
                            // The edited local is stored back at index i. If CareerDeck is a value
                            // type, changes made only to the local would be lost.
                            gamePropertiesTmp.playerProperties.decks[i] = careerDeck;
                        }
                    }
                }



                //存储到Game中，不管采用与否都要储存
                foreach (CareerGameProgress cgp in gamePropertiesTmp.playerProperties.gameProgress)
                {
                    if (cgp.careerId == careerId)
                    {
                        cgp.ownedEquipments.Add(GetDicKey(EquipmentImagePath.equipmentRewardsimageName, name));
                    }
                }

            }
        }
        foreach (string name in EquipmentImagePath.cardGroupRewardsimageName.Values)//此处的Key指卡牌组ID
        {
            if (name == image.sprite.name)
            {
                //若采用则修改装备栏信息
                //使用时储存到玩家装备栏
                if (isUse)
                {
                    // Unlike the equipment branch, every deck is visited and written back, but
                    // only decks of the current career have a slot changed.
                    for (int i = 0; i < gamePropertiesTmp.playerProperties.decks.Count; ++i)
                    {
                        CareerDeck careerDeck = gamePropertiesTmp.playerProperties.decks[i];
                        switch (GetCardGroupKind(GetDicKey(EquipmentImagePath.cardGroupRewardsimageName, name)))
                        {
                            case CardGroupDeck.giftGroup:
                                if (gamePropertiesTmp.playerProperties.decks[i].careerId == careerId)
                                {
                                    careerDeck.giftGroup = GetDicKey(EquipmentImagePath.cardGroupRewardsimageName, name);
                                }
                                break;
                            case CardGroupDeck.primaryHandGroup:
                                if (gamePropertiesTmp.playerProperties.decks[i].careerId == careerId)
                                {
                                    careerDeck.primaryHandGroup = GetDicKey(EquipmentImagePath.cardGroupRewardsimageName, name);
                                }
                                break;
                            case CardGroupDeck.secondaryHandGroup:
                                if (gamePropertiesTmp.playerProperties.decks[i].careerId == careerId)
                                {
                                    careerDeck.secondaryHandGroup = GetDicKey(EquipmentImagePath.cardGroupRewardsimageName, name);
                                }
                                break;
                            default:
                                break;
                        }
                        gamePropertiesTmp.playerProperties.decks[i] = careerDeck;
                    }
                }
                //存储到Game中，不管采用与否都要储存
                foreach (CareerGameProgress cgp in gamePropertiesTmp.playerProperties.gameProgress)
                {
                    if (cgp.careerId == careerId)
                    {
                        cgp.ownedCardGroups.Add(GetDicKey(EquipmentImagePath.cardGroupRewardsimageName, name));
                    }
                }
            }
        }
        // Order matters: the edited properties replace the stored ones, are saved, and then the
        // accessor is refreshed so later reads see them.
        Singleton<GameLocalDataInfo>.Instance.GameProperties = gamePropertiesTmp;
        Singleton<QSaveSingleton>.Instance.SaveData();
        gamePropertiesAccessor.Refresh();

    }


    void HideAll()
    {
        // Returns both slots to the resting height of 420 and clears their highlights, then hides
        // the card layouts and the text, so only the next preview is visible.
        for (int i = 0; i < RewardsList.Count; i++)
        {
            RewardsList[i].transform.DOLocalMoveY(420, 0.2f);
            RewardsList[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        foreach (Transform childTransform in CardsPos.transform)
        {
            childTransform.gameObject.SetActive(false);
        }
        CardsPos.SetActive(false);
        InstructionText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据卡片名称获取对应ID用于赋值
    /// </summary>
    /// <returns></returns>
    int GetEquipMentID(Image ImageTexName)
    {
        // Maps a sprite name to its equipment id, using the same keys as
        // equipmentRewardsimageName. For example, BuWenDingHHW gives 10, while Null, Null1 and any
        // unknown name, including Lock, give 0.
        string Name = ImageTexName.sprite.name;
        switch (Name)
        {
            case "Null":
                return 0;
            case "Null1":
                return 0;
            case "GuangYaoSZ":
                return 5;
            case "ShiXinZheJZ":
                return 6;
            case "AnLingDZ":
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
                return 0;
        }
    }

    int PlayerLifeForEquipMent(int equipmnetID)
    {
        // Gives 1 for equipment id 1, 2 for ids 2 and 4, and 0 for every other id.
        switch (equipmnetID)
        {
            case 1:
                return 1;
            case 2:
                return 2;
            case 4:
                return 2;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 点击展示第一个奖励
    /// </summary>
    void OnClickReward1Button()
    {
        // HideAll runs first, so the tweens below apply only to the slot just chosen.
        HideAll();
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickEquip);
        Reward1.transform.DOLocalMoveY(350, 0.2f);
        Reward1.transform.GetChild(0).gameObject.SetActive(true);
        // The pointer moves to the slot's x as read at this moment, which lies within 20 units of
        // the slot's resting place because of the sway.
        ExplainJian.transform.DOLocalMoveX(Reward1.transform.localPosition.x, 0.2f);
        ChoiceReward(Reward1Image.GetComponent<Image>().sprite);
        // EquipImage keeps the last previewed sprite. Yes and No pass it to GetReward, so the
        // reward recorded is always the last slot clicked.
        EquipImage.sprite = Reward1Image.GetComponent<Image>().sprite;

    }

    void OnClickReward2Button()
    {
        HideAll();
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickEquip);
        Reward2.transform.DOLocalMoveY(350, 0.2f);
        Reward2.transform.GetChild(0).gameObject.SetActive(true);
        ExplainJian.transform.DOLocalMoveX(Reward2.transform.localPosition.x, 0.2f);
        ChoiceReward(Reward2Image.GetComponent<Image>().sprite);
        EquipImage.sprite = Reward2Image.GetComponent<Image>().sprite;
    }

    void OnClickOKButton()
    {
        ChoiceUI.SetActive(true);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton1);
        // The preview cards go back to the pool, and the panel's own background image is made
        // transparent while the yes/no choice is open.
        MonoSingleton<QPoolSingleton>.Instance.DisSpawnGo("PlayerCardEquipRewards");
        gameObject.GetComponent<Image>().color = new Color(255, 255, 255, 0);
    }
    void OnClickYesButton()
    {
        //boss战获得奖励，直接销毁。普通战斗获得奖励，需要回到使用展示
        Debug.Log("是否通关  ：" + CombatUI.isOrganicFarmRush);
        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        ChoiceUI.SetActive(false);
        // Only Yes calls UpdateFirstCareerLife(1) on the stored properties, and it does so before
        // the reward is recorded with isUse true.
        Singleton<GameLocalDataInfo>.Instance.GameProperties.UpdateFirstCareerLife(1);
        GetReward(EquipImage, true);
        gameObject.GetComponent<Image>().color = new Color(255, 255, 255, 255);
        MonoSingleton<QUISingleton>.Instance.ClosePopupPanel<CombatUI>(true);
        // The next window depends on CombatUI.isOrganicFarmRush, which is read after the combat
        // popup has been closed.
        if (CombatUI.isOrganicFarmRush)
        {
            MonoSingleton<QUISingleton>.Instance.OpenPanel<OrganicFarmRushUI>(ePanelType.Window);
        }
        else
        {
            MonoSingleton<QUISingleton>.Instance.OpenPanel<PropertiesRewardsUI>(ePanelType.Window);
        }

    }
    void OnClickNoButton()
    {
        //boss战获得奖励，直接销毁。普通战斗获得奖励，需要回到使用展示
        Debug.Log("是否通关  ：" + CombatUI.isOrganicFarmRush);

        MonoSingleton<QAudioSingleton>.Instance.PlayerEffectAudio(AudioName.ClickButton2);
        ChoiceUI.SetActive(false);
        // No records the reward as owned with isUse false, so no deck slot changes.
        GetReward(EquipImage, false);
        //隐藏当前UI显示主UI
        gameObject.GetComponent<Image>().color = new Color(255, 255, 255, 255);
        MonoSingleton<QUISingleton>.Instance.ClosePopupPanel<CombatUI>(true);
        if (CombatUI.isOrganicFarmRush)
        {
            MonoSingleton<QUISingleton>.Instance.OpenPanel<OrganicFarmRushUI>(ePanelType.Window);
        }
        else
        {
            MonoSingleton<QUISingleton>.Instance.OpenPanel<PropertiesRewardsUI>(ePanelType.Window);
        }

    }


}
