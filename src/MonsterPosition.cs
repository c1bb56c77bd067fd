/*
 * Numbers monster stand positions one to six, with None as zero.
 */
using UnityEngine;

/// <summary>
/// 怪兽卡牌站位类型
/// </summary>
public enum MonsterPosition
{
    None = 0,
    Pos1 = 1,
    Pos2 = 2,
    Pos3 = 3,
    Pos4 = 4,
    Pos5 = 5,
    Pos6 = 6,
}
