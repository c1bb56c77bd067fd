using UnityEngine;

/// <summary>
/// 攻击类词条特殊性
/// </summary>
public enum PlayerCardOwnAttackType
{
    /// <summary>
    /// Starts at 1; a default of 0 matches no attack kind.
    /// </summary>
    Common = 1,//普通攻击
    DoubleHit = 2,//连击
    Deadly = 3,//究极一击
}
