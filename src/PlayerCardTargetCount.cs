using UnityEngine;

/// <summary>
/// 卡牌作用目标数量类型
/// </summary>
public enum PlayerCardTargetCount
{
    /// <summary>
    /// None is 0, the default, for cards with no target.
    /// </summary>
    None = 0,    //无目标
    Single = 1,  //单体
    All = 2,     //群体
	Neighbor = 3,//相邻
}
