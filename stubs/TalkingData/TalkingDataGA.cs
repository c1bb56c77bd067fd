// Stand-in for the TalkingData game analytics SDK. The analytics service is not rebuilt: each call
// writes one line naming the call and its arguments.
using System;
using System.Collections.Generic;
using System.Linq;

internal static class TalkingDataLog
{
    internal static void Write(string call, params object[] args)
    {
        Console.Out.WriteLine("[TalkingData] " + call + "(" + string.Join(", ", args.Select(Show)) + ")");
    }

    private static string Show(object arg)
    {
        if (arg is Dictionary<string, object> dictionary)
        {
            return "{" + string.Join(", ", dictionary.Select(pair => pair.Key + ": " + pair.Value)) + "}";
        }
        return arg == null ? "null" : arg.ToString();
    }
}

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        TalkingDataLog.Write("TalkingDataGA.OnStart", appId, channelId);
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        TalkingDataLog.Write("TalkingDataGA.OnEvent", actionId, parameters);
    }
}

public class TDGAAccount
{
    private TDGAAccount()
    {
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        TalkingDataLog.Write("TDGAAccount.SetAccount", accountId);
        return new TDGAAccount();
    }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId)
    {
        TalkingDataLog.Write("TDGAMission.OnBegin", missionId);
    }

    public static void OnCompleted(string missionId)
    {
        TalkingDataLog.Write("TDGAMission.OnCompleted", missionId);
    }

    public static void OnFailed(string missionId, string cause)
    {
        TalkingDataLog.Write("TDGAMission.OnFailed", missionId, cause);
    }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        TalkingDataLog.Write("TDGAItem.OnPurchase", item, itemNumber, priceInVirtualCurrency);
    }

    public static void OnUse(string item, int itemNumber)
    {
        TalkingDataLog.Write("TDGAItem.OnUse", item, itemNumber);
    }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataLog.Write("TDGAVirtualCurrency.OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
    }

    public static void OnChargeSuccess(string orderId)
    {
        TalkingDataLog.Write("TDGAVirtualCurrency.OnChargeSuccess", orderId);
    }
}
