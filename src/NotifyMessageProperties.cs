using UnityEngine;

/// <summary>
/// 提示消息实体
/// </summary>
public struct NotifyMessageProperties
{
    //id
    public int id;
    //提示消息类型
    public NotifyType type;
    //提示消息
    public string message;
}
