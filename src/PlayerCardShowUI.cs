/*
 * Renders one hand card: its art, its kind icon, its name, its description texts, its cost badges
 * and its break-chain and state overlays. Init finds every child by index, so the prefab's child
 * order is part of the contract, and then calls Show. Show can be called again to redraw the same
 * cached children from new data. The attack and cost values come from the card's
 * playerCardPropertiesModify, compared against the base properties and the player's current state
 * to choose text colours. CanNotUseCard and UsingCard turn overlays on, and NormalCard turns both
 * off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCardShowUI : MonoBehaviour {

    private const string KindImagePath = "Image/PlayerCardKind/";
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
    //此处每种消耗类型 ，要指明对应的图片、对应的文字。
    private Image VigorImage;
    private Image HideImage;
    private Image AtrocityImage;
    private Text VigorText;
    private Text HideText;
    private Text AtrocityText;

    public void Init(PlayerCard playerCard)
    {
        // Root child layout: 0 art, 1 message block, 3 unusable overlay, 4 using overlay. Message
        // children: 0-2 text groups, 3 title, 4 kind icon, 5 cost badges (vigor, hide, atrocity),
        // 6 break-chain icon.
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

        VigorText = VigorImage.transform.GetChild(0).GetComponent<Text>();
        HideText = HideImage.transform.GetChild(0).GetComponent<Text>();
        AtrocityText = AtrocityImage.transform.GetChild(0).GetComponent<Text>();

        Show(playerCard);
    }

    public void OnRecycle()
    {
        //卡牌死亡、结果或退出游戏的时候回收。
    }
    /// <summary>
    /// 按摸需求（卡牌内容是固定的，要更改就修改配置表）取消每个选项的激活设置。含 序号2、3
    /// </summary>
    public void Show(PlayerCard playerCard)
    {
        //卡牌名字
        //卡牌种类(双攻击 、 暴击)
        //卡牌描述
        //卡牌消耗(显示对应了的，没有的就不显示)(数字：显示消耗数量，颜色：不够显示红色)
        //是否打断连击(需要打断script:BreakChainType.Break,不需要打断:  BreakChainType.NotBreak)
        //是否处于攻击链中，处于攻击链中的卡牌是黄色的。

        cardShowImage.sprite = Resources.Load<Sprite>("Image/HandCard/" + playerCard.Properties.imageName);
        // The sprite name joins range and type. For example Short range with Attack type loads
        // "Image/PlayerCardKind/ShortAttack".
        KindImage.sprite = Resources.Load<Sprite>(KindImagePath + GetCardKindImageNamehitRangeType(playerCard.Properties) + GetCardKindImageNametype(playerCard.Properties));
        // Clears both overlays, so a redrawn card does not keep an earlier unusable or using
        // state.
        NormalCard();

        // All three groups are hidden here, and the switch below shows just the one that matches
        // the attack type.
        OneText.gameObject.SetActive(false);
        TwoText.gameObject.SetActive(false);
        ThreeText.gameObject.SetActive(false);
        BreakChainImage.gameObject.SetActive(IsShowBreakChainImage(playerCard));

        string description = null;
        string doubleHitDescription = null;
        string lethalDescription = null;


        //修改描述文字，将N 设置为卡牌当前的伤害，颜色由是否有加成减少来决定显示为红绿白。
        string N;
        // The current attack is compared with the base attack. With base 5, a modified 7 is shown
        // in green, 5 in white and 3 in red.
        if (playerCard.playerCardPropertiesModify.GetAttack(playerCard)== playerCard.Properties.attack)
            N = "<color=#ffffffff>" + playerCard.playerCardPropertiesModify.GetAttack(playerCard).ToString() + "</color>";
        else if (playerCard.playerCardPropertiesModify.GetAttack(playerCard) > playerCard.Properties.attack)
            N = "<color=#00ff00ff>" + playerCard.playerCardPropertiesModify.GetAttack(playerCard).ToString() + "</color>";
        else
            N = "<color=#ff0000ff>" + playerCard.playerCardPropertiesModify.GetAttack(playerCard).ToString() + "</color>";

        if (playerCard.Properties.description != null)
        {
            // Turns each literal backslash-n pair from the data into a real line break.
            description = playerCard.Properties.description.Replace("\\n", "\n");
            // Replaces every capital N in the description, not just one placeholder, with the
            // coloured attack value.
            description = description.Replace("N", N);
        }
        if (playerCard.Properties.doubleHitDescription != null)
        {
            doubleHitDescription = playerCard.Properties.doubleHitDescription.Replace("\\n", "\n");
        }
        if (playerCard.Properties.lethalDescription != null)
        {
            lethalDescription = playerCard.Properties.lethalDescription.Replace("\\n", "\n");
        }
        // The data uses "无" for an empty field. Turning it into null leaves that text blank.
        if (doubleHitDescription == "无")
        {
            doubleHitDescription = null;
        }
        if (lethalDescription == "无")
        {
            lethalDescription = null;
        }


        // Common fills one text, DoubleHit fills two and Deadly fills three. Any other type leaves
        // all groups hidden.
        switch (playerCard.Properties.ownAttackType)
        {
            case PlayerCardOwnAttackType.Common:
                OneText.gameObject.SetActive(true);
                OneText.GetChild(0).GetComponent<LinkImageText>().text = description;
                break;

            case PlayerCardOwnAttackType.DoubleHit:
                TwoText.gameObject.SetActive(true);
                TwoText.GetChild(0).GetComponent<LinkImageText>().text = description;
                TwoText.GetChild(1).GetComponent<LinkImageText>().text = doubleHitDescription;
                break;

            case PlayerCardOwnAttackType.Deadly:
                ThreeText.gameObject.SetActive(true);
                ThreeText.GetChild(0).GetComponent<LinkImageText>().text = description;
                ThreeText.GetChild(1).GetComponent<LinkImageText>().text = doubleHitDescription;
                ThreeText.GetChild(2).GetComponent<LinkImageText>().text = lethalDescription;
                break;
            default:
                break;
        }
        TitleText.text = playerCard.Properties.name;


        //卡牌的消耗显示为当前需要的消耗值
        //显示是否有足够消耗的修改显示方式，将Text 设置为白色或者红色
        int action  = playerCard.playerCardPropertiesModify.GetPlayerCardConsume(playerCard).action;
        int hidden  = playerCard.playerCardPropertiesModify.GetPlayerCardConsume(playerCard).hidden;
        int atrocity = playerCard.playerCardPropertiesModify.GetPlayerCardConsume(playerCard).atrocity;

        VigorText.text = action.ToString();
        // The vigor badge is always shown, and it turns red when the player has less than the
        // cost. A cost of 3 with 2 action is red, and with 3 action it is white.
        if (playerCard.playerCardPropertiesModify.GetPlayer.State.action < action)
            VigorText.color = new Color(1, 0, 0);
        else
            VigorText.color = Color.white;

        // The hide and atrocity badges appear only for a non-zero cost and use the same red rule
        // as vigor.
        if (hidden != 0)
        {
            HideImage.gameObject.SetActive(true);
            HideText.text = hidden.ToString();
            if (playerCard.playerCardPropertiesModify.GetPlayer.State.hidden < hidden)
                HideText.color = new Color(1, 0, 0);
            else
                HideText.color = Color.white;
        }
        else
        {
            HideImage.gameObject.SetActive(false);
        }

        if (atrocity != 0)
        {
            AtrocityImage.gameObject.SetActive(true);
            AtrocityText.text = atrocity.ToString();
            if (playerCard.playerCardPropertiesModify.GetPlayer.State.atrocity < atrocity)
                AtrocityText.color = new Color(1, 0, 0);
            else
                AtrocityText.color = Color.white;
        }
        else
        {
            AtrocityImage.gameObject.SetActive(false);
        }

        
        // Colours the second line of both the two-text and three-text groups, even though only one
        // group is visible.
        if (playerCard.playerCardPropertiesModify.IsPlayerInAttackChain())
        {
            TwoText.GetChild(1).GetComponent<LinkImageText>().color = Color.yellow;
            ThreeText.GetChild(1).GetComponent<LinkImageText>().color = Color.yellow;
        }
        else
        {
            TwoText.GetChild(1).GetComponent<LinkImageText>().color = Color.white;
            ThreeText.GetChild(1).GetComponent<LinkImageText>().color = Color.white;
        }

        Debug.Log("玩家是否有连击  ：playerCard.playerCardPropertiesModify.IsPlayerInAttackChain()  " + playerCard.playerCardPropertiesModify.IsPlayerInAttackChain());
    }
    /// <summary>
    /// //卡牌种类图获取此处为  短射程，远射程类型
    /// </summary>
    private string GetCardKindImageNamehitRangeType(PlayerCardProperties playerCardProperties)
    {
        // The range supplies the first half of the kind sprite name.
        switch (playerCardProperties.hitRangeType)
        {
            case PlayerCardHitRangeType.Short:
                return "Short";
            case PlayerCardHitRangeType.Remote:
                return "Long";
        }
        // An unmatched range logs an error and returns a single space, so the load path still gets
        // built.
        Debug.LogError("卡牌射程出错");
        return " ";
    }
    /// <summary>
    /// 卡牌种类图获取此处为  攻击，防御，响应，
    /// </summary>
    private string GetCardKindImageNametype(PlayerCardProperties playerCardProperties)
    {
        switch (playerCardProperties.type)
        {
            case PlayerCardType.None:
                return " ";
            case PlayerCardType.Attack:
                return "Attack";
            case PlayerCardType.Defence:
                return "Defence";
            case PlayerCardType.Special:
                return "Special";
            case PlayerCardType.Dodge:
                // Dodge and DamageTransfer share the Defence icon.
                return "Defence";
            case PlayerCardType.DamageTransfer:
                return "Defence";
            default:
                return string.Empty;
        }
    }
    private bool IsShowBreakChainImage(PlayerCard playerCard)
    {
        switch (playerCard.Properties.breakChainType)
        {
            case BreakChainType.NotBreak:
                return false;
            case BreakChainType.Break:
                return true;
            // Any break type other than Break hides the icon.
            default:
                return false;
        }
    }
    /// <summary>
    /// 卡牌不能用显示此方法
    /// </summary>
    public void CanNotUseCard()
    {
        // Only turns the overlay on. NormalCard is what hides it again.
        NoUseImage.gameObject.SetActive(true);
    }
    /// <summary>
    /// 卡牌正在使用动画
    /// </summary>
    public void UsingCard()
    {
        UseingImage.gameObject.SetActive(true);
    }
    /// <summary>
    /// 普通显示（无动画）
    /// </summary>
    public void NormalCard()
    {
        // Also runs at the start of every Show.
        NoUseImage.gameObject.SetActive(false);
        UseingImage.gameObject.SetActive(false);
    }
}
