using UnityEngine;

/// <summary>
/// 怪兽卡牌父背景图片类型
/// </summary>
public enum MonsterCardParentImageType
{
    /// <summary>
    /// Starts at 1; a default of 0 matches no colour.
    /// </summary>
    Black = 1,//黑色
    Brown = 2,//棕色
    Green = 3,//绿色
    Yellow = 4,//黄色
    Boss = 5,//boss
}
