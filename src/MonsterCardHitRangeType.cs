using UnityEngine;

/// <summary>
/// 怪兽的攻击距离
/// </summary>
public enum MonsterCardHitRangeType
{
    /// <summary>
    /// Starts at 1; a default of 0 matches no member.
    /// </summary>
    Short = 1,
    Remote = 2,
    Polearms = 3,
}
