/*
 * Shows one monster card and animates changes to it. InitThisMonsterUI must run first: Init looks
 * up every widget by a fixed child index and subscribes two handlers on QEventSingleton, which
 * OnDestroy removes. After that, UpdateThisMonsterMessage is called with the card to refresh the
 * life text, buff slots, dodge badge and attribute badges. It plays a hit animation when life has
 * dropped since the previous call. The two event handlers compare instance ids, so only the card
 * an event names plays its DOTween feature or limit effect.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterCardShowUI : MonoBehaviour
{
    /// <summary>
    /// Assigned outside this class; ShowFeatureEffect expects child 0 to be a background Image,
    /// child 1 a moving Image and child 2 a Text.
    /// </summary>
    public Transform FeatureEffectTrans;
    /// <summary>
    /// Assigned outside this class; ShowLimitEffect animates the first Image found among its
    /// children.
    /// </summary>
    public Transform LimitEffectTrans;
    #region 卡牌 基础UI
    Image cardBGImage;
    Image cardImage;
    Text bloodText;
    Image attackImage;
    Text attackText;
    Transform cardTransform;
    #endregion

    #region 卡牌属性UI
    /// <summary>
    /// Each of these six badges shows its value in the Text of its child 0.
    /// </summary>
    Transform defence;//防御
    Transform lifeRecover;//吸血    
    Transform dodge;//闪避
    Transform doubleHit;//双击
    Transform cripplingBlows;//重击
    Transform thorns;//反击
    #endregion

    #region 卡牌Buff信息
    /// <summary>
    /// HideBuff and BuffShow treat HorBuff as four slots and VerBuff as three, each slot an Image
    /// with a Text child for the remaining rounds.
    /// </summary>
    Transform HorBuff;//水平buff栏
    Transform VerBuff;//垂直buff栏
    List<Buff> buffList;
    #endregion
    #region 打击Transform
    /// <summary>
    /// HitEffect is child 9 of the card root; ByHit is its child 0 and Over, the damage number, is
    /// its child 1.
    /// </summary>
    Transform HitEffect;
    Transform ByHit;
    Transform Over;
    Text OverText;
    #endregion

    /// <summary>
    /// Holds the life value seen at the last update; ShowMonsterReceivedAttacks compares the
    /// incoming life against it to detect damage.
    /// </summary>
    MonsterCardProperties monsterProperties;
    string monsterCardParentImageName; //更换背景图用
    /// <summary>
    /// Supplies attribute values and the instance id that the event handlers match against.
    /// </summary>
    NewMonsterCard monsterCard;

    /// <summary>
    /// Init must run before anything else here touches a widget, and monsterCard must be set before
    /// MakeMonsterCardHitRange and MakeCardAttributeShow, which read it. The final
    /// UpdateThisMonsterMessage passes the same card whose life was just stored, so the first
    /// display never plays the hit animation.
    /// </summary>
    public void InitThisMonsterUI(NewMonsterCard newMonsterCard)
    {
        Init();
        HideFeatureEffect();
        monsterCard = newMonsterCard;
        monsterProperties = newMonsterCard.Properties;
        monsterCardParentImageName = ChoiceCardParent(newMonsterCard.Properties.parentImageType);
        cardBGImage.sprite = Resources.Load<Sprite>("Image/Monster/BG/" + monsterCardParentImageName);
        cardImage.sprite = Resources.Load<Sprite>("Image/Monster/" + newMonsterCard.Properties.imageName);
        attackImage.sprite = Resources.Load<Sprite>(MakeMonsterCardHitRange());
        MakeCardAttributeShow();
        UpdateThisMonsterMessage(newMonsterCard);
    }
    /// <summary>
    /// Relies on the prefab layout: root child 1 is the background and child 2 the card. The card's
    /// children are 0 (life), 1 (attack icon and text), 2 (dodge, lifeRecover, thorns, defence), 3
    /// (cripplingBlows, doubleHit), 4 and 5 (buff bars). Reordering children breaks these lookups.
    /// Each call adds both event handlers again.
    /// </summary>
    void Init()
    {
        cardBGImage = transform.GetChild(1).GetComponent<Image>();
        cardTransform = transform.GetChild(2);
        cardImage = cardTransform.GetComponent<Image>();
        bloodText = cardTransform.GetChild(0).GetChild(0).GetComponent<Text>();
        attackImage = cardTransform.GetChild(1).GetComponent<Image>();
        attackText = cardTransform.GetChild(1).GetChild(0).GetComponent<Text>();
        dodge = cardTransform.GetChild(2).GetChild(0);
        lifeRecover = cardTransform.GetChild(2).GetChild(1);
        thorns = cardTransform.GetChild(2).GetChild(2);
        defence = cardTransform.GetChild(2).GetChild(3);
        cripplingBlows = cardTransform.GetChild(3).GetChild(0);
        doubleHit = cardTransform.GetChild(3).GetChild(1);
        HorBuff = cardTransform.GetChild(4);
        VerBuff = cardTransform.GetChild(5);
        buffList = new List<Buff>();
        HitEffect = transform.GetChild(9);
        ByHit = HitEffect.GetChild(0);
        Over = HitEffect.GetChild(1);
        OverText = Over.GetChild(0).GetComponent<Text>();
        QEventSingleton.Instance.AddEvent(BattleEvent.LimitEffectEnable.ToString(), OnMonsterLimitEffectShow);
        QEventSingleton.Instance.AddEvent(EventName.MonsterFeatureInit, OnMonsterFeatureEffectShow);
    }

    /// <summary>
    /// Removes the handlers so the singleton stops calling into a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        QEventSingleton.Instance.RemoveEvent(BattleEvent.LimitEffectEnable.ToString(), OnMonsterLimitEffectShow);
        QEventSingleton.Instance.RemoveEvent(EventName.MonsterFeatureInit, OnMonsterFeatureEffectShow);
    }

    /// <summary>
    /// Every card receives this event, so the instance id decides whether this card plays the
    /// effect.
    /// </summary>
    void OnMonsterFeatureEffectShow(object sender, System.EventArgs args)
    {
        FeatureEffectEvent evt = args as FeatureEffectEvent;
        if (monsterCard.GetMonsterCardInstanceId().Equals(evt.monsterCardInstanceId))
        {
            ShowFeatureEffect(evt.featureName);
        }

    }

    /// <summary>
    /// Filters by instance id as the feature handler does, then plays the buff icon effect for the
    /// given type.
    /// </summary>
    void OnMonsterLimitEffectShow(object sender, System.EventArgs args)
    {
        LimitEffectEvent evt = args as LimitEffectEvent;
        if (monsterCard.GetMonsterCardInstanceId().Equals(evt.monsterCardInstanceId))
        {
            ShowLimitEffect(evt.buffType);
        }
    }

    /// <summary>
    /// 更新怪物的一些东西，比如血量，和buff
    /// </summary>
    /// <param name="newMonsterCard"></param>
    public void UpdateThisMonsterMessage(NewMonsterCard newMonsterCard)
    {
        // ShowMonsterReceivedAttacks runs last because it overwrites the stored life that it
        // compares against.
        bloodText.text = newMonsterCard.Properties.life.ToString();
        UpdateBuff(newMonsterCard);
        MonsterDodge(newMonsterCard);
        MakeCardAttributeShow();
        ShowMonsterReceivedAttacks(newMonsterCard);
    }
    public void OnRecycle()
    {

    }
    //显示闪避值
    void MonsterDodge(NewMonsterCard newMonsterCard)
    {
        // When the icon is hidden the text is reset to "0", so a stale value never shows when it
        // reappears.
        if (newMonsterCard.WillShowDodgeIcon())
        {
            dodge.gameObject.SetActive(true);
            dodge.GetChild(0).GetComponent<Text>().text = newMonsterCard.GetDodgeValue().ToString();
        }
        else
        {
            dodge.gameObject.SetActive(false);
            dodge.GetChild(0).GetComponent<Text>().text = "0";
        }
    }
    //判断属性是都需要显示
    void MakeCardAttributeShow()
    {
        // Each of the five attributes hides its badge at zero and otherwise shows the number, e.g.
        // defence 3 shows the badge with "3"; the attack text is always written, and dodge is
        // handled by MonsterDodge.
        if (monsterCard.Properties.defence == 0)
        {
            defence.gameObject.SetActive(false);
        }
        else
        {
            defence.gameObject.SetActive(true);
            defence.GetChild(0).GetComponent<Text>().text = monsterCard.Properties.defence.ToString();
        }
        if (monsterCard.Properties.lifeRecover == 0)
        {
            lifeRecover.gameObject.SetActive(false);
        }
        else
        {
            lifeRecover.gameObject.SetActive(true);
            lifeRecover.GetChild(0).GetComponent<Text>().text = monsterCard.Properties.lifeRecover.ToString();
        }
        if (monsterCard.Properties.thorns == 0)
        {
            thorns.gameObject.SetActive(false);
        }
        else
        {
            thorns.gameObject.SetActive(true);
            thorns.GetChild(0).GetComponent<Text>().text = monsterCard.Properties.thorns.ToString();
        }
        if (monsterCard.Properties.cripplingBlows == 0)
        {
            cripplingBlows.gameObject.SetActive(false);
        }
        else
        {
            cripplingBlows.gameObject.SetActive(true);
            cripplingBlows.GetChild(0).GetComponent<Text>().text = monsterCard.Properties.cripplingBlows.ToString();
        }
        if (monsterCard.Properties.doubleHits == 0)
        {
            doubleHit.gameObject.SetActive(false);
        }
        else
        {
            doubleHit.gameObject.SetActive(true);
            doubleHit.GetChild(0).GetComponent<Text>().text = monsterCard.Properties.doubleHits.ToString();
        }
        attackText.text = monsterCard.Properties.attack.ToString();
    }

    /// <summary>
    /// Builds the attack icon path from hitRange and the attack buff type, e.g. Remote with Poison
    /// gives "Image/Attribute/a_AttackLong_Poison". Any other range uses the shorter "a_Attack"
    /// names. A buff type outside the four handled logs an error and returns null.
    /// </summary>
    string MakeMonsterCardHitRange()
    {
        if (monsterCard.Properties.hitRange == MonsterCardHitRangeType.Remote)
        {
            switch (monsterCard.Properties.attackBuff.type)
            {
                case BuffType.None:
                    return "Image/Attribute/a_AttackLong";
                case BuffType.Poison:
                    return "Image/Attribute/a_AttackLong_Poison";
                case BuffType.Bleeding:
                    return "Image/Attribute/a_AttackLong_Bleed";
                case BuffType.Burning:
                    return "Image/Attribute/a_AttackLong_Burn";

                default:
                    Debug.LogError("怪物卡攻击图标路径出错");
                    break;
            }
        }
        else
        {
            switch (monsterCard.Properties.attackBuff.type)
            {
                case BuffType.None:
                    return "Image/Attribute/a_Attack";
                case BuffType.Poison:
                    return "Image/Attribute/a_Attack_Poison";
                case BuffType.Bleeding:
                    return "Image/Attribute/a_Attack_Bleed";
                case BuffType.Burning:
                    return "Image/Attribute/a_Attack_Burn";

                default:
                    Debug.LogError("怪物卡攻击图标路径出错");
                    break;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps the enum to the background sprite name under "Image/Monster/BG/"; an unlisted value
    /// falls back to "Black".
    /// </summary>
    string ChoiceCardParent(MonsterCardParentImageType parentImage)
    {
        switch (parentImage)
        {
            case MonsterCardParentImageType.Black:
                return "Black";
            case MonsterCardParentImageType.Brown:
                return "Brown";
            case MonsterCardParentImageType.Green:
                return "Green";
            case MonsterCardParentImageType.Yellow:
                return "Yellow";
            case MonsterCardParentImageType.Boss:
                return "Boss";
            default:
                return "Black";
        }
    }

    #region Buff相关的动画效果


    /// <summary>
    /// BuffShow fills the first inactive slot, so all seven slots are hidden first to make filling
    /// restart from slot 0 on each update.
    /// </summary>
    void HideBuff()
    {
        //批量隐藏正在显示的buff
        HorBuff.GetChild(0).gameObject.SetActive(false);
        HorBuff.GetChild(1).gameObject.SetActive(false);
        HorBuff.GetChild(2).gameObject.SetActive(false);
        HorBuff.GetChild(3).gameObject.SetActive(false);
        VerBuff.GetChild(0).gameObject.SetActive(false);
        VerBuff.GetChild(1).gameObject.SetActive(false);
        VerBuff.GetChild(2).gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses only the first inactive child, then stops. If every slot is active, the buff is not
    /// shown. The pop-in coroutine is skipped when the card is inactive in the hierarchy, since
    /// Unity cannot start a coroutine on an inactive object.
    /// </summary>
    void BuffShow(Transform BuffTransform, BuffProperties buffProperties)
    {
        foreach (Transform childTansform in BuffTransform)
        {
            if (!childTansform.gameObject.activeSelf)//判断是空位，开始添加buff信息
            {
                childTansform.gameObject.SetActive(true);
                childTansform.GetComponent<Image>().sprite = Resources.Load<Sprite>(BuffPath.ReturnBuffImagePath(buffProperties.type));
                childTansform.GetChild(0).GetComponent<Text>().text = buffProperties.lastRounds.ToString();
                if (transform.gameObject.activeInHierarchy)
                {
                    StartCoroutine(BuffAppear(childTansform));
                }
                break;
            }
        }
    }

    /// <summary>
    /// With distance 2 and five buffs, the distance takes horizontal slot 0, buffs 0–2 fill
    /// horizontal slots 1–3, and buffs 3–4 go to vertical slots 0–1. Buffs beyond the free slots
    /// are not shown, so at most seven icons appear.
    /// </summary>
    void UpdateBuff(NewMonsterCard newMonsterCard)
    {
        HideBuff();
        buffList.Clear();
        buffList = newMonsterCard.buffManager.GetAll();
        if (newMonsterCard.Properties.distance > 0)
        {
            HorBuff.GetChild(0).gameObject.SetActive(true);
            HorBuff.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/buff/b_Distance");
            HorBuff.GetChild(0).GetChild(0).GetComponent<Text>().text = newMonsterCard.Properties.distance.ToString();
        }

        //显示buff图标
        for (int i = 0; i < buffList.Count; i++)
        {
            // The horizontal bar has four slots, three with distance shown; the buffs that do not
            // fit there go to the three vertical slots.
            if (i < (newMonsterCard.Properties.distance > 0 ? 3 : 4))
            {
                BuffShow(HorBuff, buffList[i].Properties);
            }
            else
            {
                BuffShow(VerBuff, buffList[i].Properties);
            }
        }



    }
    //Buff出现时的效果
    IEnumerator BuffAppear(Transform obj)
    {
        // Scales from zero to 1.2 over 0.2 s, then back to 1 over another 0.2 s.
        obj.localScale = Vector3.zero;
        obj.DOScale(1.2f, .2f);
        yield return new WaitForSeconds(.2f);
        obj.DOScale(1, .2f);
    }
    #endregion



    #region 强化时的效果


    //功能特效
    public float ShowFeatureEffect(string EffectName = "")
    {
        // Returns 0.3 + 0.2 + 0.5 + 0.8 = 1.8 s as the effect length for callers to wait on.
        var delay1 = 0.3f; //异常停留时间
        var delay2 = 0.2f; //边框动画时间
        var delay3 = 0.5f; //显示特效动画时间
        var delay4 = 0.8f; //等待时间
        var delay5 = 0.2f; //恢复动画时间
        FeatureEffectTrans.gameObject.SetActive(true);
        var imgBg = FeatureEffectTrans.GetChild(0).GetComponent<Image>();
        var imgMoving = FeatureEffectTrans.GetChild(1).GetComponent<Image>();
        var txt = FeatureEffectTrans.GetChild(2).GetComponent<Text>();
        txt.text = EffectName;
        imgBg.color = Color.white;
        // Zero-length fades make the moving image and text transparent at once so they can fade in
        // from nothing.
        imgMoving.DOFade(0, 0);
        txt.DOFade(0, 0);
        // The panel starts 185 units below and tween2 moves it up to 0.
        FeatureEffectTrans.localPosition = new Vector3(0, -185, 0);
        // Stops tweens still running on the panel from an earlier call before new ones start.
        FeatureEffectTrans.DOKill(false);
        var seq = DOTween.Sequence();
        // Enlarges the card by 10%; tween4 later scales it to Vector3.one rather than to the scale
        // it had before.
        var tween1 = transform.DOScale(transform.localScale * 1.1f, delay2).SetEase(Ease.OutBack).Play();
        // While rising, the moving image replaces the background; on arrival they swap back.
        var tween2 = FeatureEffectTrans.DOLocalMoveY(0, delay3, false).SetEase(Ease.InOutSine).OnStart(() =>
        {
            imgBg.gameObject.SetActive(false);
            imgMoving.gameObject.SetActive(true);

        }).OnComplete(() =>
        {
            imgBg.gameObject.SetActive(true);
            imgMoving.gameObject.SetActive(false);
        });
        var tween3 = imgBg.DOFade(0, delay4).SetDelay(delay1).SetEase(Ease.InOutBack).OnComplete(() =>
        {
            imgBg.gameObject.SetActive(false);
            imgMoving.gameObject.SetActive(false);
        });
        var tween4 = transform.DOScale(Vector3.one, delay5).SetEase(Ease.OutBack).OnComplete(() =>
        {


        });

        // The text and moving image fade in over 0.5 s; the text then waits 0.8 s and fades out
        // over 0.8 s.
        txt.DOFade(1, delay3).SetEase(Ease.InOutBack).Play();
        imgMoving.DOFade(1, delay3).SetEase(Ease.InOutBack).Play();
        txt.DOFade(0, delay4).SetDelay(delay3 + delay1).SetEase(Ease.InOutBack).Play();
        // HideFeatureEffect at the end also hides the hit indicators.
        seq.Append(tween2).Append(tween3).Append(tween4).OnComplete(() =>
        {
            HideFeatureEffect();
        });
        return delay1 + delay2 + delay3 + delay4;
    }

    /// <summary>
    /// Called from InitThisMonsterUI as well, so the feature panel and hit indicators start hidden.
    /// </summary>
    public void HideFeatureEffect()
    {
        FeatureEffectTrans.gameObject.SetActive(false);
        ByHit.gameObject.SetActive(false);
        Over.gameObject.SetActive(false);
    }

    /// <summary>
    /// Colour and icon scale are reset first because the previous run faded the icon out and
    /// doubled its size.
    /// </summary>
    public void ShowLimitEffect(BuffType type)
    {
        LimitEffectTrans.gameObject.SetActive(true);
        var img = LimitEffectTrans.GetComponentInChildren<Image>();
        if (img == null)
        {
            Debug.LogWarning("img对象不存在");
            return;
        }
        img.sprite = Resources.Load<Sprite>(BuffPath.ReturnBuffImagePath(type));
        img.color = Color.white;
        img.transform.localScale = Vector3.one;
        var delay1 = 0.3f; //卡牌缩放时间
        var delay2 = 0.2f; //卡牌恢复时间
        var delay3 = 0.5f; //特效上升动画时间

        LimitEffectTrans.DOKill(false);
        var seq = DOTween.Sequence();
        // The card grows 10% over 0.3 s, then tween2 waits 0.3 s and scales it back to one over
        // 0.2 s.
        var tween1 = transform.DOScale(transform.localScale * 1.1f, delay1).SetEase(Ease.OutBack).Play();
        var tween2 = transform.DOScale(Vector3.one, delay2).SetDelay(delay1).SetEase(Ease.OutBack).Play();
        // The icon doubles in size over 0.5 s, then fades out over 0.5 s, and the sequence hides
        // the panel.
        var tween3 = img.transform.DOScale(img.transform.localScale * 2f, delay3).SetEase(Ease.InOutSine);
        var tween4 = img.DOFade(0, delay3).SetEase(Ease.InOutSine);
        seq.Append(tween3).Append(tween4).OnComplete(() =>
         {
             LimitEffectTrans.gameObject.SetActive(false);
         });
    }

    /// <summary>
    /// 展示怪物卡受到的伤害
    /// </summary>
    /// <param name="newMonsterCard"></param>
    void ShowMonsterReceivedAttacks(NewMonsterCard newMonsterCard)
    {
        // Only a loss of life plays the hit; healing updates the stored life too, so the next
        // loss is measured from the healed value.
        if (newMonsterCard.Properties.life < monsterProperties.life)
        {
            // Negative on damage, e.g. stored 10 and new 7 gives "-3".
            int changeValue = newMonsterCard.Properties.life - monsterProperties.life;
            OverText.text = changeValue.ToString();
            StartCoroutine(ShowByHit());
            StartCoroutine(ShowOver());
        }
        monsterProperties.life = newMonsterCard.Properties.life;
    }
    /// <summary>
    /// Waits one frame, shrinks the card to 0.6 over 0.11 s and restores it, then hides the flash
    /// after another 0.31 s.
    /// </summary>
    IEnumerator ShowByHit()
    {
        yield return 0;
        ByHit.gameObject.SetActive(true);
        transform.DOScale(.6f, .11f);
        yield return new WaitForSeconds(.11f);
        transform.DOScale(1f, .11f);
        yield return new WaitForSeconds(.31f);
        ByHit.gameObject.SetActive(false);
    }
    IEnumerator ShowOver()
    {
        // The damage number appears 0.3 s after the hit starts and stays for 0.4 s.
        yield return new WaitForSeconds(.3f);
        Over.gameObject.SetActive(true);
        yield return new WaitForSeconds(.4f);
        Over.gameObject.SetActive(false);
    }

    #endregion
}
