using UnityEngine;

/// <summary>
/// 本设备的 id，用于统计登录。
/// </summary>
public class DeviceID
{
    public static string Get()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
