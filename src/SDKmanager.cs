/*
 * Forwards gameplay analytics to a TalkingDate instance that is created in Init. Every other
 * method dereferences talkingDate, so Init must run first or those calls throw a
 * NullReferenceException. Level start, finish and fail calls pass straight through, and
 * SaveUserData packs four counters into one UserData4SDK object. Counting events either carry data
 * from the caller or get a fixed description label from GetEventDesc. RecordEquipUse and
 * SendEvent2TalkingDataByBtnName send their events through MonoSingleton<SDKmanager>.Instance, not
 * through this, so they reach the registered singleton's talkingDate.
 */
using UnityEngine;

public class SDKmanager : MonoSingleton<SDKmanager>
{
    /// <summary>
    /// This field is public and stays null until Init has run.
    /// </summary>
    public TalkingDate talkingDate;
    public void Init()
    {
        // Each call replaces the existing instance with a new one and initializes it again.
        // Calling Init twice therefore discards the first TalkingDate object.
        talkingDate = new TalkingDate();
        talkingDate.Init();
    }

    //通关数据埋点
    public void StartLevel(string level)
    {
        talkingDate.StartLevel(level);
    }

    public void FinishLevel(string level)
    {
        talkingDate.FinishLevel(level);
    }

    public void FailLevel(string level, string cause)
    {
        talkingDate.FailLevel(level, cause);
    }

    //用户数据埋点
    public void SaveUserData(int careerId, int cardUse, int killNum, int attackValue)
    {
        // The parameter order does not match the field names. cardUse goes to totalUseCardNum,
        // killNum to totalKilledNum and attackValue to totalAttackValue. The values are copied as
        // given and are not accumulated here.
        TalkingDate.UserData4SDK userData = new TalkingDate.UserData4SDK();
        userData.careerId = careerId;
        userData.totalAttackValue = attackValue;
        userData.totalKilledNum = killNum;
        userData.totalUseCardNum = cardUse;
        talkingDate.SaveUserData(userData);
    }

    //埋玩家的各物品佩戴选择次数
    public void RecordEquipUse(CareerDeck careerDeck)
    {
        // Each slot sends one EquipUse event whose data is the slot's id written as a decimal
        // string. A value of zero or below counts as an empty slot and is skipped. For example,
        // giftGroup 3 and armor 0 send a single event with data "3". One call sends at most six
        // events.
        if (careerDeck.giftGroup > 0)
            MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.EquipUse, careerDeck.giftGroup.ToString());
        if (careerDeck.primaryHandGroup > 0)
            MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.EquipUse, careerDeck.primaryHandGroup.ToString());
        if (careerDeck.secondaryHandGroup > 0)
            MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.EquipUse, careerDeck.secondaryHandGroup.ToString());
        if (careerDeck.decoration > 0)
            MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.EquipUse, careerDeck.decoration.ToString());
        if (careerDeck.armor > 0)
            MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.EquipUse, careerDeck.armor.ToString());
        if (careerDeck.goods > 0)
            MonoSingleton<SDKmanager>.Instance.RecordCountEvent(TalkingDate.EventType.EquipUse, careerDeck.goods.ToString());
    }

    /// <summary>
    /// Use this overload when the data should be a specific value, such as the item ids sent by
    /// RecordEquipUse.
    /// </summary>
    public void RecordCountEvent(TalkingDate.EventType eventType, string data)
    {
        talkingDate.OnEvent(eventType, data);
    }

    /// <summary>
    /// Without caller data, the event's description label from GetEventDesc is sent as its data.
    /// </summary>
    public void RecordCountEvent(TalkingDate.EventType eventType)
    {
        string data = GetEventDesc(eventType);
        talkingDate.OnEvent(eventType, data);
    }
    private string GetEventDesc(TalkingDate.EventType eventType)
    {
        // The empty starting value is always overwritten, because the default branch also assigns
        // a label. Every event type therefore gets a non-empty string, and unlisted types get the
        // default label.
        string eventDesc = string.Empty;
        switch(eventType)
        {
            case TalkingDate.EventType.StartButton:
                eventDesc = "开始按钮点击次数";
                break;
            case TalkingDate.EventType.Settings:
                eventDesc = "设置按钮点击次数";
                break;
            case TalkingDate.EventType.Refreash:
                eventDesc = "主界面刷新按钮点击次数";
                break;
            case TalkingDate.EventType.Refresh_Yes:
                eventDesc = "刷新二级弹窗的yes点击次数";
                break;
            case TalkingDate.EventType.EquipButton_1:
                eventDesc = "记录天赋点击次数";
                break;
            case TalkingDate.EventType.EquipButton_2:
                eventDesc = "记录主手点击次数";
                break;
            case TalkingDate.EventType.EquipButton_3:
                eventDesc = "记录副手点击次数";
                break;
            case TalkingDate.EventType.EquipButton_4:
                eventDesc = "记录饰品点击次数";
                break;
            case TalkingDate.EventType.EquipButton_5:
                eventDesc = "记录护甲点击次数";
                break;
            case TalkingDate.EventType.EquipButton_6:
                eventDesc = "记录物品点击次数";
                break;
            case TalkingDate.EventType.EquipUse:
                eventDesc = "记录玩家的各物品佩戴选择次数";
                break;
            case TalkingDate.EventType.CardRefresh:
                eventDesc = "记录换牌按钮点击次数";
                break;
            case TalkingDate.EventType.CardDestroy:
                eventDesc = "记录各ID卡牌摧毁次数";
                break;
            case TalkingDate.EventType.Win:
                eventDesc = "记录通关界面弹出次数";
                break;
            case TalkingDate.EventType.UserData:
                eventDesc = "用户数据";
                break;
            case TalkingDate.EventType.Properties:
                eventDesc = "记录各ID属性奖励出战次数";
                break;
            case TalkingDate.EventType.CardUsed:
                eventDesc = "记录各ID卡牌被使用";
                break;
            case TalkingDate.EventType.HelpBtn:
                eventDesc = "帮助按钮";
                break;
            case TalkingDate.EventType.PauseBtn:
                eventDesc = "暂停按钮";
                break;
            case TalkingDate.EventType.TutorialStart:
                eventDesc = "首次进入第一关弹出教程的次数";
                break;
            case TalkingDate.EventType.TutorialEnd:
                eventDesc = "教程点击弹框确认按钮的次数";
                break;
            case TalkingDate.EventType.Tutorial1:
                eventDesc = "翻至第一页教程的次数";
                break;
            case TalkingDate.EventType.Tutorial2:
                eventDesc = "翻至第二页教程的次数";
                break;
            case TalkingDate.EventType.Tutorial3:
                eventDesc = "翻至第三页教程的次数";
                break;
            default:
                eventDesc = "无";
                break;
        }
        return eventDesc;
    }

    public void SendEvent2TalkingDataByBtnName(string name)
    {
        // This initial value is replaced in every branch of the switch below.
        TalkingDate.EventType eventType = TalkingDate.EventType.EquipButton_1;
        switch (name)
        {
            case "Talent":
                eventType = TalkingDate.EventType.EquipButton_1;
                break;
            case "MainHand":
                eventType = TalkingDate.EventType.EquipButton_2;
                break;
            case "OffHand":
                eventType = TalkingDate.EventType.EquipButton_3;
                break;
            case "Accessories":
                eventType = TalkingDate.EventType.EquipButton_4;
                break;
            case "Armor":
                eventType = TalkingDate.EventType.EquipButton_5;
                break;
            // "Goods" shares the default branch, so any unrecognized name, and also null, is
            // counted as EquipButton_6. For example, "Armor" gives EquipButton_5, while "Shield"
            // gives EquipButton_6.
            case "Goods":
            default:
                eventType = TalkingDate.EventType.EquipButton_6;
                break;
        }
        // This calls the overload without data, so the button's description label is sent as the
        // event data.
        MonoSingleton<SDKmanager>.Instance.RecordCountEvent(eventType);
    }
}
