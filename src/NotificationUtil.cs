/*
 * Finds the message text for a notify type through the TestGameController singleton's assets and
 * writes it to the Unity log. An unknown type throws from GetNotifyMessageByType.
 */
using UnityEngine;

public class NotificationUtil
{
    public NotificationUtil(){}

    public static void ShowNotification(NotifyType notifyType){
        GameState.GameAssetsAccessor accessor = MonoSingleton<TestGameController>.Instance.GetGameState.gameAssetsAccessor;
        string message = accessor.Value.GetNotifyMessageByType(notifyType).message;
        Debug.Log("文字提示: " + message);
    }
}
