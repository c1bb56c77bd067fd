using UnityEngine;

/// <summary>
/// 怪兽免疫类型
/// </summary>
public enum MonserImmuneType
{
    None = 0,//无
    Giddy = 1,//玩家眩晕
    Doubt = 2,//玩家迷惑
    /// <summary>
    /// Equals Giddy plus Doubt, yet without a Flags attribute it is a single value.
    /// </summary>
    GiddyAndDoubt = 3,//玩家眩晕和迷惑
}
