/*
 * Fills a card display from a PlayerCardProperties record. Init caches child objects by fixed
 * sibling index and then calls Show. Show loads the card art and a kind icon from Resources, fills
 * one of three description panels chosen by attack type, and sets the cost badges. CanNotUseCard,
 * UsingCard and NormalCard toggle highlight overlays afterwards and need Init to have run, since
 * the overlay references are only assigned there.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class PlayerCardEquipShowUI : MonoBehaviour {

    /// <summary>
    /// Kind icon names are this prefix plus a range word plus a type word; a Short-range Attack
    /// card loads "Image/PlayerCardKind/ShortAttack".
    /// </summary>
    const string KindImagePath = "Image/PlayerCardKind/";

    [HideInInspector]
    public int index;

    private Image cardShowImage;
    private Transform cardMessage;
    private Transform OneText;
    private Transform TwoText;
    private Transform ThreeText;
    private Transform BreakChainImage;
    private Transform NoUseImage;
    private Transform UseingImage;
    private Text TitleText;
    private Image KindImage;
    private Image VigorImage;
    private Image HideImage;
    private Image AtrocityImage;
    private Text VigorText;
    private Text HideText;
    private Text AtrocityText;

    /// <summary>
    /// The lookups depend on the prefab's child order. Under the root, child 0 is the art, 1 the
    /// message panel, and 3 and 4 the overlays; child 2 is not read. Under the message panel,
    /// children 0–2 are description panels, 3 the title, 4 the kind icon, 5 the cost group and 6
    /// the break-chain marker. Reordering the prefab breaks these lookups.
    /// </summary>
    public void Init(PlayerCardProperties playerCardProperties) {
        cardShowImage = transform.GetChild(0).GetComponent<Image>();
        cardMessage = transform.GetChild(1);
        NoUseImage = transform.GetChild(3);
        UseingImage = transform.GetChild(4);
        OneText = cardMessage.GetChild(0);
        TwoText = cardMessage.GetChild(1);
        ThreeText = cardMessage.GetChild(2);
        BreakChainImage = cardMessage.GetChild(6);
        TitleText = cardMessage.GetChild(3).GetComponent<Text>();
        KindImage = cardMessage.GetChild(4).GetComponent<Image>();
        VigorImage = cardMessage.GetChild(5).GetChild(0).GetComponent<Image>();
        HideImage = cardMessage.GetChild(5).GetChild(1).GetComponent<Image>();
        AtrocityImage = cardMessage.GetChild(5).GetChild(2).GetComponent<Image>();
        // Each cost number is the first child of its icon, so hiding an icon also hides its
        // number.
        VigorText = VigorImage.transform.GetChild(0).GetComponent<Text>();
        HideText = HideImage.transform.GetChild(0).GetComponent<Text>();
        AtrocityText = AtrocityImage.transform.GetChild(0).GetComponent<Text>();
        Show(playerCardProperties);
    }

    void Show(PlayerCardProperties playerCardProperties) {
        cardShowImage.sprite = Resources.Load<Sprite>("Image/HandCard/" + playerCardProperties.imageName);
        KindImage.sprite = Resources.Load<Sprite>(KindImagePath + GetCardKindImageNamehitRangeType(playerCardProperties) + GetCardKindImageNametype(playerCardProperties));
        // Clears both overlays so a reused object does not keep a highlight from an earlier card.
        NormalCard();
        // All three panels start hidden and the switch below re-enables only the matching one, so
        // an attack type the switch does not list shows no description.
        OneText.gameObject.SetActive(false);
        TwoText.gameObject.SetActive(false);
        ThreeText.gameObject.SetActive(false);

        BreakChainImage.gameObject.SetActive(IsShowBreakChainImage(playerCardProperties));

        //显示描述  
        string specialRuleDescription = null;
        string specialRuleDoubleHitDescription = null;
        string specialRuleLethalDescription = null;
        // Stored texts hold a literal backslash followed by n, which is turned into a real line
        // break here. Null fields stay null.
        if (playerCardProperties.equipmentDescription != null) {
            specialRuleDescription = playerCardProperties.equipmentDescription.Replace("\\n", "\n");
        }
        if (playerCardProperties.equipmentDoubleHitDescription != null) {
            specialRuleDoubleHitDescription = playerCardProperties.equipmentDoubleHitDescription.Replace("\\n", "\n");
        }
        if (playerCardProperties.equipmentLethalDescription != null) {
            specialRuleLethalDescription = playerCardProperties.equipmentLethalDescription.Replace("\\n", "\n");
        }
        // The marker "无" counts as no text, so that slot receives null.
        if (specialRuleDoubleHitDescription == "无") {
            specialRuleDoubleHitDescription = null;
        }
        if (specialRuleLethalDescription == "无") {
            specialRuleLethalDescription = null;
        }
        // The chosen panel shows as many slots as its attack type needs: Common shows the base
        // text only, DoubleHit adds the double-hit text, and Deadly adds the lethal text as a
        // third slot.
        switch (playerCardProperties.ownAttackType) {
            case PlayerCardOwnAttackType.Common:
                OneText.gameObject.SetActive(true);
                OneText.GetChild(0).GetComponent<LinkImageText>().text = specialRuleDescription;
                break;
            case PlayerCardOwnAttackType.DoubleHit:
                TwoText.gameObject.SetActive(true);
                TwoText.GetChild(0).GetComponent<LinkImageText>().text = specialRuleDescription;
                TwoText.GetChild(1).GetComponent<LinkImageText>().text = specialRuleDoubleHitDescription;
                break;
            case PlayerCardOwnAttackType.Deadly:
                ThreeText.gameObject.SetActive(true);
                ThreeText.GetChild(0).GetComponent<LinkImageText>().text = specialRuleDescription;
                ThreeText.GetChild(1).GetComponent<LinkImageText>().text = specialRuleDoubleHitDescription;
                ThreeText.GetChild(2).GetComponent<LinkImageText>().text = specialRuleLethalDescription;
                break;
            default:
                break;
        }
        TitleText.text = playerCardProperties.name;
        int VigorNumber = playerCardProperties.consume.action;
        int HideNumber = playerCardProperties.consume.hidden;
        int AtrocityNumber = playerCardProperties.consume.atrocity;

        // The action cost is always shown, even when it is zero. The hidden and atrocity badges
        // appear only when nonzero, so hidden 0 and atrocity 2 shows just an atrocity badge
        // reading "2".
        VigorText.text = VigorNumber.ToString();
        if (HideNumber != 0) {
            HideImage.gameObject.SetActive(true);
            HideText.text = HideNumber.ToString();
        } else {
            HideImage.gameObject.SetActive(false);
        }
        if (AtrocityNumber != 0) {
            AtrocityImage.gameObject.SetActive(true);
            AtrocityText.text = AtrocityNumber.ToString();
        } else {
            AtrocityImage.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Remote maps to "Long". Any other unlisted value logs an error and returns a single space,
    /// which then becomes part of the resource name.
    /// </summary>
    string GetCardKindImageNamehitRangeType(PlayerCardProperties playerCardProperties) {
        switch (playerCardProperties.hitRangeType) {
            case PlayerCardHitRangeType.Short:
                return "Short";
            case PlayerCardHitRangeType.Remote:
                return "Long";
            default:
                Debug.LogError("卡牌射程出错");
                return " ";
        }
    }

    /// <summary>
    /// Dodge and DamageTransfer reuse the "Defence" icon. None returns a space, so a Short None
    /// card looks up "Image/PlayerCardKind/Short " with a trailing space. Unknown values return an
    /// empty string.
    /// </summary>
    string GetCardKindImageNametype(PlayerCardProperties playerCardProperties) {
        switch (playerCardProperties.type) {
            case PlayerCardType.None:
                return " ";
            case PlayerCardType.Attack:
                return "Attack";
            case PlayerCardType.Defence:
                return "Defence";
            case PlayerCardType.Special:
                return "Special";
            case PlayerCardType.Dodge:
                return "Defence";
            case PlayerCardType.DamageTransfer:
                return "Defence";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only Break shows the marker; NotBreak and any other value hide it.
    /// </summary>
    bool IsShowBreakChainImage(PlayerCardProperties playerCardProperties) {
        switch (playerCardProperties.breakChainType) {
            case BreakChainType.NotBreak:
                return false;
            case BreakChainType.Break:
                return true;
            default:
                return false;
        }
    }




    /// <summary>
    /// 不能使用此牌 显示禁止使用光圈
    /// </summary>
    public void CanNotUseCard() {
        // The overlay stays on until NormalCard runs. Neither this method nor UsingCard clears the
        // other overlay, so both can be on at once.
        NoUseImage.gameObject.SetActive(true);
    }


    /// <summary>
    /// 显示正在使用光圈
    /// </summary>
    public void UsingCard() {
        UseingImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏禁止使用光圈和正在使用光圈
    /// </summary>
    public void NormalCard() {
        NoUseImage.gameObject.SetActive(false);
        UseingImage.gameObject.SetActive(false);
    }







    /// <summary>
    /// Does nothing. The texts, sprites and overlays stay as last set until Init runs again.
    /// </summary>
    public void OnRecycle() { }
}
