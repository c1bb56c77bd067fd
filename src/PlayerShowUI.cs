/*
 * Drives the player's status panel. Init caches the stat totals and finds every UI part by fixed
 * child index under the object tagged Player. It then draws the first state and starts the
 * equipment pulse. Each later UpdatePlayerUIMessage call refreshes the portrait, numbers, fill
 * bars, buff icons and equipment from the Player. It also compares the new values with the
 * uiPlayerState snapshot to play hit and consumption effects, then moves the snapshot forward.
 * Animations are DOTween tweens timed by coroutines, so Init must run before any update, because
 * the Transform fields stay null until InitUI fills them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PlayerShowUI : MonoBehaviour
{
    private enum PlayerBuff
    {
        Gain = 1,
        Neagtive
    }



    int bloodValue;//显示角色状态相关信息
    int bloodValue_Total;

    int actionValue_Now;
    int actionValue_Total;

    int hideValue_Now;
    int hideValue_Total;

    int atrocityValue_Now;
    int atrocityValue_Total;


    Transform PlayerUI;
    Transform ActionObj;
    Transform AtrocityObj;
    Transform HideObj;
    Transform NoAtrocity;
    Transform NoHide;
    Transform PlayerPortraitImageTransform;
    Transform PlayerEffect;

    Transform ByHit;
    Transform Over;
    Transform Red;
    Text OverText;

    Transform consumeText;

    Transform ActionSign;
    Transform HideSign;
    Transform AtrocitySign;

    Transform OneValue;
    Transform TwoValue;
    Transform ThreeValue;

    Transform PlayerEnhanceBuff;
    Transform PlayerDebuff;

    PlayerBuff playerBuff;

    Transform Accessories;
    Transform Goods;
    Transform Armor;

    private List<Buff> Enhance = new List<Buff>();
    private List<Buff> Debuff = new List<Buff>();

    Image PlayerPortraitImage;
    Image ActionValueImage;
    Image AtrocityValueImage;
    Image HideValueImage;

    Text BloodText;
    Text ActionText;//体魄文本
    Text AtrocityText;//怨念文本
    Text HideText;//黑塔文本

    PlayerState uiPlayerState;

    /// <summary>
    /// Local Y start positions for the floating consume number, indexed 0 action, 1 hidden, 2
    /// atrocity; ConsumeAction lifts the text 20 units above its entry, so a hidden drop floats
    /// from 20 to 40.
    /// </summary>
    private int[] consumeTransformList = new int[] {100,20,-50 };

    /// <summary>
    /// Starts at 1 and gains one in ShwoValueNum for each of hidden and atrocity whose total is
    /// nonzero, so after one Init it is 1, 2 or 3.
    /// </summary>
    private int playerHaveValueNum = 1;


    /// <summary>
    /// Caches the totals once, so later changes to the totals are not reflected in the bars.
    /// uiPlayerState is a copy of player.State, which ShowPlayerReceivedAttacks compares the new
    /// state against.
    /// </summary>
    public void Init(Player player)
    {
        uiPlayerState = player.State;
        bloodValue_Total = player.State.lifeTotal;

        actionValue_Total = player.State.actionTotal;

        hideValue_Total = player.State.hiddenTotal;

        atrocityValue_Total = player.State.atrocityTotal;

        // InitUI fills the Transform, Image and Text fields that UpdatePlayerUIMessage reads, so
        // this order cannot be swapped.
        InitUI();
        UpdatePlayerUIMessage(player);
        // Started after the first update: ShowEquipmentImage sets its sprite before its first
        // yield, so the slot sprite names checked here are already in place.
        StartCoroutine(EquipmentUseAnimation(player.State));
    }

    private void InitUI()
    {
        // Every lookup depends on the child order under the Player-tagged object: 0 portrait, 1-3
        // value markers, 4-6 action, atrocity and hidden groups, 7-8 buff rows, 9-11 equipment
        // slots, 12-13 placeholders, 14 effects, 15 consume text; reordering the hierarchy breaks
        // them.
        PlayerUI = GameObject.FindWithTag("Player").transform;
        ActionObj = PlayerUI.GetChild(4);
        AtrocityObj = PlayerUI.GetChild(5);
        HideObj = PlayerUI.GetChild(6);

        NoAtrocity = PlayerUI.GetChild(12);
        NoHide = PlayerUI.GetChild(13);

        OneValue = PlayerUI.GetChild(1);
        TwoValue = PlayerUI.GetChild(2);
        ThreeValue = PlayerUI.GetChild(3);

        PlayerEnhanceBuff = PlayerUI.GetChild(7);
        PlayerDebuff = PlayerUI.GetChild(8);

        Accessories = PlayerUI.GetChild(9);
        Armor = PlayerUI.GetChild(10);
        Goods = PlayerUI.GetChild(11);

        PlayerEffect = PlayerUI.GetChild(14);
        PlayerPortraitImageTransform = PlayerUI.GetChild(0);


        // Effect children: 0 is the hit flash, 1 is the damage panel whose child 0 shows the
        // amount, 2 is the red overlay.
        ByHit = PlayerEffect.GetChild(0);
        Over = PlayerEffect.GetChild(1);
        Red = PlayerEffect.GetChild(2);
        OverText = Over.GetChild(0).GetComponent<Text>();

        consumeText = PlayerUI.GetChild(15);

        // Each value group holds the fill Image at child 0, the sign icon that pulses on
        // consumption at child 1 and the number Text at child 2.
        ActionSign = ActionObj.GetChild(1);
        HideSign = HideObj.GetChild(1);
        AtrocitySign = AtrocityObj.GetChild(1);

        PlayerPortraitImage = PlayerUI.GetChild(0).GetComponent<Image>();//获取相关Image组件
        ActionValueImage = ActionObj.GetChild(0).GetComponent<Image>();
        AtrocityValueImage = AtrocityObj.GetChild(0).GetComponent<Image>();
        HideValueImage = HideObj.GetChild(0).GetComponent<Image>();

        BloodText = PlayerUI.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>();//获取相关Text组件
        ActionText = ActionObj.GetChild(2).GetComponent<Text>();
        AtrocityText = AtrocityObj.GetChild(2).GetComponent<Text>();
        HideText = HideObj.GetChild(2).GetComponent<Text>();

        // Resets the panel: buff slots hidden, optional groups shown or swapped for placeholders,
        // and all equipment slots set to the index-0 sprite.
        HidePlayerBuff();
        ShwoValueNum();
        InitPlayerEquipmentImage();
    }

    /// <summary>
    /// Deactivating children 0-3 frees them for BuffShow, which fills the first inactive child;
    /// each row must have at least four children or GetChild throws.
    /// </summary>
    private void HidePlayerBuff()
    {
        PlayerEnhanceBuff.GetChild(0).gameObject.SetActive(false);
        PlayerEnhanceBuff.GetChild(1).gameObject.SetActive(false);
        PlayerEnhanceBuff.GetChild(2).gameObject.SetActive(false);
        PlayerEnhanceBuff.GetChild(3).gameObject.SetActive(false);

        PlayerDebuff.GetChild(0).gameObject.SetActive(false);
        PlayerDebuff.GetChild(1).gameObject.SetActive(false);
        PlayerDebuff.GetChild(2).gameObject.SetActive(false);
        PlayerDebuff.GetChild(3).gameObject.SetActive(false);
    }

    /// <summary>
    /// SourceOfCorrupt buffs never get an icon. Otherwise the first inactive child takes the sprite
    /// and, in its child 0 text, the remaining rounds; if every child is already active the buff is
    /// not drawn.
    /// </summary>
    private void BuffShow(Transform BuffTransform,Buff buff)
    {
        if (buff.Properties.type == BuffType.SourceOfCorrupt) return;


        foreach (Transform BuffIcon in BuffTransform)
        {
            if (BuffIcon.gameObject.activeSelf == false)
            {
                BuffIcon.gameObject.SetActive(true);
                BuffIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>(BuffPath.ReturnBuffImagePath(buff.Properties.type));
                Text BuffRound = BuffIcon.GetChild(0).GetComponent<Text>();
                BuffRound.text = buff.Properties.lastRounds.ToString();
                StartCoroutine(BuffAppear(BuffIcon));
                return;
            }
        }
    }

    /// <summary>
    /// Pops the icon from scale 0 up to 1.2 in 0.2s, then settles it to 1 in another 0.2s.
    /// </summary>
    private IEnumerator BuffAppear(Transform obj)
    {
        obj.localScale = Vector3.zero;
        obj.DOScale(1.2f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        obj.DOScale(1, 0.2f);
    }


    /// <summary>
    /// A stat counts as present when the total cached in Init is nonzero, so a negative total also
    /// counts.
    /// </summary>
    private bool PlayerIsHaveHide()
    {
        if (hideValue_Total != 0)
        {
            return true;
        }
        return false;
    }
    private bool PlayerIsHaveAtrocity()
    {
        if (atrocityValue_Total != 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Swaps each optional group for its placeholder, so a player with no hidden total sees NoHide
    /// instead of the hidden bar.
    /// </summary>
    private void  ShwoValueNum()
    {
        if (PlayerIsHaveHide())
        {
            NoHide.gameObject.SetActive(false);
            HideObj.gameObject.SetActive(true);
            playerHaveValueNum++;


        }
        else
        {
            NoHide.gameObject.SetActive(true);
            HideObj.gameObject.SetActive(false);
        }

        if (PlayerIsHaveAtrocity())
        {
            NoAtrocity.gameObject.SetActive(false);
            AtrocityObj.gameObject.SetActive(true);
            playerHaveValueNum++;
           

        }
        else
        {
            NoAtrocity.gameObject.SetActive(true);
            AtrocityObj.gameObject.SetActive(false);
        }




    }
    /// <summary>
    /// UpdatePlayerValue must run first because the portrait, text and bar steps read the fields it
    /// sets; the attack check compares with uiPlayerState before advancing it.
    /// </summary>
    public void UpdatePlayerUIMessage(Player player)
    {

        UpdatePlayerValue(player);
        UpdatePlayerHeadPortrait();
        UpdatePlayerText();
        UpdatePlayerSlider();
        ShowPlayerReceivedAttacks(player);

        UpdatePlayerBuff(player);
        GetPlayerEquipment(player.State);
    }



    private void UpdatePlayerValue(Player player)
    {


        bloodValue = player.State.life;
        actionValue_Now = player.State.action;
        hideValue_Now = player.State.hidden;
        atrocityValue_Now = player.State.atrocity;
    }
    private void UpdatePlayerText()
    {
        BloodText.text = bloodValue.ToString();
        ActionText.text = actionValue_Now.ToString();
        HideText.text = hideValue_Now.ToString();
        AtrocityText.text = atrocityValue_Now.ToString();
    }
    private void UpdatePlayerHeadPortrait()
    {
        // Example: life 30 of 100 gives 0.3, MinorWound; 20 of 100 gives 0.2, SevereWound; 61
        // gives Normal. With a zero total the float division gives infinity (Normal) or NaN for
        // 0/0 (SevereWound).
        float precent = (float)bloodValue / bloodValue_Total;

        if (precent > 0.6f)//正常状态
        {
            PlayerPortraitImage.sprite = Resources.Load<Sprite>("Image/PlayerImage/Normal");
        }
        else if (precent > 0.2f && precent <= 0.6f)//轻伤状态
        {
            PlayerPortraitImage.sprite = Resources.Load<Sprite>("Image/PlayerImage/MinorWound");
        }
        else//重伤状态
        {
            PlayerPortraitImage.sprite = Resources.Load<Sprite>("Image/PlayerImage/SevereWound");
        }
    }
    private void UpdatePlayerSlider()
    {
        // Action 3 of 5 fills 0.6; hidden and atrocity bars are set only when their total is
        // nonzero, matching the groups ShwoValueNum shows.
        ActionValueImage.fillAmount = (float)actionValue_Now / actionValue_Total;
        if (hideValue_Total != 0)
        {
            HideValueImage.fillAmount = (float)hideValue_Now / hideValue_Total;
        }
        if (atrocityValue_Total != 0)
        {
            AtrocityValueImage.fillAmount = (float)atrocityValue_Now / atrocityValue_Total;
        }

    }



    /// <summary>
    /// Rebuilds the icons on each call: all slots are hidden, buffs are split by enhanceType with
    /// other types dropped, and those with ShowIcon are placed in list order. The earliest buffs
    /// take the first free slots, and BuffAppear replays for every shown icon each time.
    /// </summary>
    private void UpdatePlayerBuff(Player player)
    {
        HidePlayerBuff();
        Enhance.Clear();
        Debuff.Clear();
        foreach (var buff in player.buffManager.GetAll())
        {
            switch (buff.enhanceType)
            {
                case BuffEnhanceType.Enhance:
                    {
                        Enhance.Add(buff);
                        break;
                    }
                case BuffEnhanceType.Debuff:
                    {
                        Debuff.Add(buff);
                        break;
                    }
                default:
                    break;
            }
        }
        for (int i=0;i <Enhance.Count;i++)
        {
            if (Enhance[i].ShowIcon) BuffShow(PlayerEnhanceBuff, Enhance[i]);
        }
        for (int i = 0; i < Debuff.Count; i++)
        {
            if (Debuff[i].ShowIcon) BuffShow(PlayerDebuff, Debuff[i]);
        }


    }

    /// <summary>
    /// Starts one ShowEquipmentImage per equipment; each sets its slot's sprite at once, so with
    /// two items of one type the later one in list order sets the sprite.
    /// </summary>
    private void GetPlayerEquipment(PlayerState playerState)
    {
        Debug.Log(playerState.equipments.Count);
        if (playerState.equipments.Count != 0)
        {
            foreach (var equip in playerState.equipments)
            {
                StartCoroutine(ShowEquipmentImage(equip.Properties.type, equip.Properties.id, playerState.reviveHasUsed));
            }
        }

       
    }

    /// <summary>
    /// Each type maps to child 0 of its slot group; other types log an error and return null.
    /// </summary>
    private Transform GetEquipmentTransform(EquipType equipType)
    {
        switch (equipType)
        {
            case EquipType.Armor:
                {
                    return Armor.GetChild(0);
                }
            case EquipType.Decoration:
                {
                    return Accessories.GetChild(0);
                }
            case EquipType.Goods:
                {
                    return Goods.GetChild(0);
                }
            default:
                Debug.LogError("装备种类出错");
                return null;
        }
    }

    /// <summary>
    /// equipmentID indexes the path table directly. When the loaded sprite is FuHuaZY and the
    /// revive has been used, the slot fades to clear over 0.3s and then swaps to the index-0
    /// sprite.
    /// </summary>
    private IEnumerator ShowEquipmentImage(EquipType equipType,int equipmentID,bool reviveHasUsed)
    {
        Transform equipTransform = GetEquipmentTransform(equipType);
        equipTransform.GetComponent<Image>().sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[equipmentID]);
        if(equipTransform.GetComponent<Image>().sprite.name == "FuHuaZY"&&reviveHasUsed)
        {
            equipTransform.GetComponent<Image>().DOColor(Color.clear, 0.3f);
            yield return new WaitForSeconds(0.3f);
            equipTransform.GetComponent<Image>().sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[0]);
        }
    }

    /// <summary>
    /// Same revive check as ShowEquipmentImage, applied to a slot's current sprite without loading
    /// a new one.
    /// </summary>
    private IEnumerator UpdatePlayerEquip(Transform equipTransform, bool reviveHasUsed)
    {
        if (equipTransform.GetComponent<Image>().sprite.name == "FuHuaZY" && reviveHasUsed)
        {
            equipTransform.GetComponent<Image>().DOColor(Color.clear, 0.3f);
            yield return new WaitForSeconds(0.3f);
            equipTransform.GetComponent<Image>().sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[0]);
        }
    }

    /// <summary>
    /// Gives all three slots the index-0 sprite, the same one a used revive item is swapped to.
    /// </summary>
    private void InitPlayerEquipmentImage()
    {
        Accessories.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[0]);
        Goods.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[0]);
        Armor.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>(EquipmentImagePath.equipmentRewardsimagePath[0]);

    }

    /// <summary>
    /// For each stat, a drop below the snapshot plays feedback and then updates it; consume is
    /// negative, so life falling from 50 to 42 shows -8.
    /// </summary>
    private void ShowPlayerReceivedAttacks(Player player)
    {

        if (player.State.life < uiPlayerState.life)
        {
           


            int consume = player.State.life - uiPlayerState.life;
            OverText.text = consume.ToString();
            Red.gameObject.SetActive(true);
            QAudioSingleton.Instance.PlayerEffectAudio(AudioName.NormalAttack, 1);
            CameraShake.ShakeFor(0.5f, 10);
            


            // The two coroutines run side by side: the portrait hit starts on the next frame, and
            // the damage panel appears at 0.3s and hides 0.4s later.
            StartCoroutine(ShowByHit());
            StartCoroutine(ShowOver());
            uiPlayerState.life = player.State.life;
        }

        // Catches increases, such as healing from 42 back to 50, which move the snapshot without
        // any effect.
        if (player.State.life != uiPlayerState.life)
        {
            uiPlayerState.life = player.State.life;
        }

        if (player.State.action < uiPlayerState.action)
        {
            int consume = player.State.action - uiPlayerState.action;
            // All three stat drops share one consumeText, so when several drop in one call the
            // text and start position of the last branch remain. DOKill stops tweens left from
            // earlier calls, and the color is reset to white because ConsumeAction fades it to
            // clear.
            consumeText.localPosition = new Vector3(consumeText.localPosition.x, consumeTransformList[0], 0);
            consumeText.GetComponent<Text>().color = Color.white;
            consumeText.DOKill();
            consumeText.GetComponent<Text>().DOKill();
            consumeText.gameObject.SetActive(true);
            consumeText.GetComponent<Text>().text= consume.ToString();
            StartCoroutine(ConsumeAction(ActionSign,0));

            uiPlayerState.action = player.State.action;
        }

        if (player.State.action != uiPlayerState.action)
        {
            uiPlayerState.action = player.State.action;
        }

        if (player.State.hidden < uiPlayerState.hidden)
        {
            int consume = player.State.hidden - uiPlayerState.hidden;

            consumeText.localPosition = new Vector3(consumeText.localPosition.x, consumeTransformList[1], 0);
            consumeText.GetComponent<Text>().color = Color.white;
            consumeText.DOKill();
            consumeText.GetComponent<Text>().DOKill();
            consumeText.gameObject.SetActive(true);
            consumeText.GetComponent<Text>().text = consume.ToString();
            StartCoroutine(ConsumeAction(HideSign, 1));



            uiPlayerState.hidden = player.State.hidden;
        }

        if (player.State.hidden != uiPlayerState.hidden)
        {
            uiPlayerState.hidden = player.State.hidden;
        }

        if (player.State.atrocity < uiPlayerState.atrocity)
        {
            int consume = player.State.atrocity - uiPlayerState.atrocity ;

            consumeText.localPosition = new Vector3(consumeText.localPosition.x, consumeTransformList[2], 0);
            consumeText.GetComponent<Text>().color = Color.white;
            consumeText.DOKill();
            consumeText.GetComponent<Text>().DOKill();
            consumeText.gameObject.SetActive(true);
            consumeText.GetComponent<Text>().text = consume.ToString();
            StartCoroutine(ConsumeAction(AtrocitySign, 2));

            uiPlayerState.atrocity = player.State.atrocity;
                    
        }

        if (player.State.atrocity != uiPlayerState.atrocity)
        {
            uiPlayerState.atrocity = player.State.atrocity;
        }
        
    }

    /// <summary>
    /// The sign icon squashes to 0.6, overshoots to 1.2 and settles at 1, each over 0.1s. The text
    /// then rises 20 units in 0.3s (action from 100 to 120) and fades to clear. It stays active but
    /// transparent until the next drop turns it white again.
    /// </summary>
    private IEnumerator ConsumeAction(Transform thisObj,int index)
    {
        thisObj.DOScale(0.6f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        thisObj.DOScale(1.2f, 0.1f);
        yield return new WaitForSeconds(0.1f);
        thisObj.DOScale(1, 0.1f);
        yield return new WaitForSeconds(0.1f);
        consumeText.DOLocalMoveY(consumeTransformList[index] + 20, 0.3f);

        yield return new WaitForSeconds(0.3f);
        consumeText.GetComponent<Text>().DOColor(Color.clear, 0.3f);
    }

    /// <summary>
    /// In a Unity coroutine, yielding 0 or 10 waits a single frame, not a count, so the red overlay
    /// is hidden about two frames after the hit begins.
    /// </summary>
    private IEnumerator ShowByHit()
    {
        yield return 0;
        ByHit.gameObject.SetActive(true);
        PlayerPortraitImageTransform.DOScale(0.6f, 0.11f);
        yield return 10;
        Red.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.11f);
        // The portrait shrinks to 0.6 over 0.11s and then grows back; the hit flash goes off 0.31s
        // after the return tween starts.
        PlayerPortraitImageTransform.DOScale(1f, 0.11f);

        yield return new WaitForSeconds(0.31f);
        ByHit.gameObject.SetActive(false);
    }

    private IEnumerator ShowOver()
    {
        yield return new WaitForSeconds(0.3f);
        Over.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.4f);

        Over.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pulses each filled slot in turn (accessory, goods, armor) for 0.6s each. A slot whose sprite
    /// is named Null is skipped, and armor is also skipped for LuZhePF.
    /// </summary>
    private IEnumerator EquipmentUseAnimation(PlayerState playerState)//装备使用动画
    {

        if (Accessories.GetChild(0).GetComponent<Image>().sprite.name != "Null")
        {
            Accessories.GetChild(0).DOScale(0.6f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            Accessories.GetChild(0).DOScale(1.2f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            Accessories.GetChild(0).DOScale(1f, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
       
        if (Goods.GetChild(0).GetComponent<Image>().sprite.name != "Null")
        {
            Goods.GetChild(0).DOScale(0.6f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            Goods.GetChild(0).DOScale(1.2f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            Goods.GetChild(0).DOScale(1f, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }
        
        if (Armor.GetChild(0).GetComponent<Image>().sprite.name != "Null"&& Armor.GetChild(0).GetComponent<Image>().sprite.name != "LuZhePF")
        {
            Armor.GetChild(0).DOScale(0.6f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            Armor.GetChild(0).DOScale(1.2f, 0.2f);
            yield return new WaitForSeconds(0.2f);
            Armor.GetChild(0).DOScale(1f, 0.2f);
            yield return new WaitForSeconds(0.2f);

            
        }

    }
}
