/*
 * Wraps TalkingData game analytics calls in instance methods that log to the Unity console and
 * then forward to the SDK. Init starts the SDK with the app key and a channel string built from
 * PlaceName, PlaceIndex and gameServer. It then reads the device model and passes it to Login as
 * the account id. After that, callers report rewards, user totals, level begin, complete and fail,
 * purchases, item use, charges and custom events. Each method builds its own arguments, and the
 * only state they share is the static fields; ChargeRequest reads the static currency and payment
 * strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



#region  1-统计自定义方法
public class TalkingDate : MonoBehaviour
{

    #region 字段

    /// <summary>
    /// Passed unchanged as the first argument of TalkingDataGA.OnStart in Init.
    /// </summary>
    public static string TalkingDataKey = "YOUR_TALKINGDATA_APP_ID";
    /// <summary>
    /// PlaceIndex selects the PlaceName entry for the channel string. Only 0 and 1 are in range;
    /// any other value makes Init throw IndexOutOfRangeException before the SDK starts.
    /// </summary>
    public static string[] PlaceName = { "test1", "test2" };
    public static int PlaceIndex = 0;
    /// <summary>
    /// Per-career totals that SaveUserData sends together as one event.
    /// </summary>
    public struct UserData4SDK
    {
        public int careerId;
        public int totalUseCardNum;
        public int totalKilledNum;
        public int totalAttackValue;
    }
    /// <summary>
    /// These private enums are used only for their ToString names; for example, CurrencyType.USD
    /// gives "USD".
    /// </summary>
    enum GameServe
    {
        Android,
        Ios,
    }
    enum CurrencyType
    {
        CNY,//人民币
        USD,//美元
    }
    enum PaymentType
    {
        GooglePay,
        IPhonePay
    };
    /// <summary>
    /// Each member's name becomes the event id in OnEvent, so renaming a member changes the
    /// reported event name.
    /// </summary>
    public enum EventType
    {
        visterLogin,//visterLogin
        facebookLogin,//Facebook登陆
        GameStartAniFinish1,//LOGO动画播放完成
        GameStartAniFinish2,//游戏场景动画播放完成
        StartButton,//开始游戏
        Settings,//设置按钮
        Refreash,//刷新
        Refresh_Yes,//确认刷新
        HelpBtn,//帮助按钮
        PauseBtn,//听牌按钮
        EquipButton_1,//查看是佩剑
        EquipButton_2,//查看的是重弩
        EquipButton_3,//查看的是魔杖
        EquipButton_4,//查看的是火枪
        EquipButton_5,//查看的是弩炮
        EquipButton_6,//查看的是投掷术
        EquipUse,//武器使用
        CardRefresh,//卡牌被刷新了
        CardDestroy,//卡牌被销毁
        CardUsed,//卡牌被使用了
        TIPS,//出现了TIPS
        Win,//赢了！
        UserData,
        Properties,
        TutorialStart,//新手引导开始
        Tutorial1,//新手引导1步骤
        Tutorial2,//新手引导2步骤
        Tutorial3,//新手引导3步骤
        TutorialEnd,//新手引导结束
    }
    #endregion


    #region 获取当前服务器     (M01)   
    /// <summary>
    /// The key is fixed, so this yields "Android" whatever platform runs the game. "UnKnown" is
    /// returned only if ToString throws.
    /// </summary>
    public static string gameServer
    {
        get
        {
            try
            {
                GameServe key = GameServe.Android;
                return key.ToString();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            return "UnKnown";
        }
    }
    #endregion


    #region 初始化talkingdataSDK

    /// <summary>
    /// Example with PlaceIndex 0: the channel is "test1" + "_" + "Android", giving "test1_Android".
    /// The device login runs only after the SDK start call.
    /// </summary>
    public void Init()
    {
        TalkingDataGA.OnStart(TalkingDataKey, PlaceName[PlaceIndex] + "_" + gameServer);
        Debug.Log(gameServer + "----------------------");
        InitDeviceInfo();
    }
    #endregion


    #region 获取设备信息
    /// <summary>
    /// Stays empty until InitDeviceInfo fills it with SystemInfo.deviceModel.
    /// </summary>
    public static string curDeviceId = string.Empty;
    public void InitDeviceInfo()
    {
        // The device model string itself becomes the account id passed to Login.
        curDeviceId = SystemInfo.deviceModel;
        Login(curDeviceId);
    }
    #endregion

    /// <summary>
    /// Set once at class load from the enum names "USD" and "GooglePay"; ChargeRequest reads them
    /// on every call.
    /// </summary>
    public static string currencyType = CurrencyType.USD.ToString();
    public static string paymentType = PaymentType.GooglePay.ToString();

    #region （M02） -- 登录游戏

    public void Login(string deviceId)
    {
        Debug.Log("Login ======> " + deviceId);
        TDGAAccount.SetAccount(deviceId);
    }
    #endregion

    #region (M03) - 获得道具

    /// <summary>
    /// Reports a reward as one custom event with item id, amount and source under fixed labelled
    /// keys.
    /// </summary>
    public void GetRewards(string item, int amount, string sources)
    {
        Debug.Log("获得奖励 ======> " + item + ":" + amount + ":" + sources);
        var dictionary = new Dictionary<string, object>
            {
                { "道具ID", item },
                { "道具数量", amount },
                { "奖励渠道", sources },
            };
        TalkingDataGA.OnEvent("获得奖励", dictionary);
    }
    #endregion

    /// <summary>
    /// Copies the four struct fields into one parameter dictionary and sends them as a single
    /// custom event.
    /// </summary>
    public void SaveUserData(UserData4SDK userData4SDK)
    {
        var dictionary = new Dictionary<string, object>
            {
                { "careerId", userData4SDK.careerId },
                { "使用卡牌总数量", userData4SDK.totalUseCardNum },
                { "击败敌人总数量", userData4SDK.totalKilledNum },
                { "总共造成的伤害值", userData4SDK.totalAttackValue },
            };
        TalkingDataGA.OnEvent("用户数据", dictionary);
    }
    #region (M04) - 开始关卡

    /// <summary>
    /// level is used as the mission id; FinishLevel and FailLevel report against the same id
    /// string.
    /// </summary>
    public void StartLevel(string level)
    {
        Debug.Log("进入关卡 ======> " + level);
        TDGAMission.OnBegin(level);
    }
    #endregion

    #region (M05) - 结束关卡

    public void FinishLevel(string level)
    {
        Debug.Log("通过关卡 ======> " + level);
        TDGAMission.OnCompleted(level);
    }
    #endregion

    #region (M06) - 失败关卡

    /// <summary>
    /// cause is forwarded as the failure reason, but only level is logged.
    /// </summary>
    public void FailLevel(string level, string cause)
    {
        Debug.Log("未通过关卡 ======> " + level);
        TDGAMission.OnFailed(level, cause);
    }
    #endregion

    #region (M07) - 购买道具

    /// <summary>
    /// amount and price go to OnPurchase together with the item id.
    /// </summary>
    public void Buy(string item, int amount, double price)
    {
        Debug.Log("BuyGood----------------- " + item + ":" + amount + ":" + price);
        TDGAItem.OnPurchase(item, amount, price);
    }
    #endregion

    #region (M08) - 使用道具

    public void Use(string item, int amount, double price)
    {
        Debug.Log("使用道具 ======> " + item + ":" + amount + ":" + price);
        TDGAItem.OnUse(item, amount);
    }
    #endregion

    #region  (M09) - 充值请求

    /// <summary>
    /// Amounts arrive as strings and are parsed in the current culture, for example "4.99" to 4.99
    /// and "500" to 500. A non-numeric or out-of-range value throws FormatException or
    /// OverflowException, so the SDK call is never made.
    /// </summary>
    public void ChargeRequest(string orderId, string iapId, string currencyAmount, string virtualCurrencyAmount)
    {
        Debug.LogFormat("-------ChargeRequest-------orderId:{0}------------iapId:{1}--------------currencyAmount:{2}--------virtualCurrencyAmount:{3}----", orderId, iapId, currencyAmount, virtualCurrencyAmount);
        TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, System.Double.Parse(currencyAmount), currencyType, System.Int32.Parse(virtualCurrencyAmount), paymentType);
    }
    #endregion

    #region (M10) - 充值成功

    /// <summary>
    /// Reports success for the orderId given earlier to ChargeRequest.
    /// </summary>
    public void ChargeSuccess(string orderId)
    {
        Debug.LogFormat("-------ChargeSuccess-------orderId:{0}------", orderId);
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }
    #endregion

    #region（M11）- 自定义事件 
    /// <summary>
    /// The event id is the enum name, so EventType.Win sends "Win". desc defaults to an empty
    /// string and is always sent under one key.
    /// </summary>
    public void OnEvent(EventType eventType, string desc = "")
    {
        Debug.LogFormat("-------------event:{0}-------------", eventType.ToString());
        var key = eventType.ToString();
        var dictionary = new Dictionary<string, object>
				{
					{ "事件描述", desc },
				};
        TalkingDataGA.OnEvent(key, dictionary);
    }
    #endregion
}
#endregion
