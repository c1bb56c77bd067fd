using UnityEngine;

/// <summary>
/// 卡牌作用目标类型
/// </summary>
public enum PlayerCardTargetType
{
    /// <summary>
    /// Starts at 1; a default of 0 matches no target type.
    /// </summary>
    Enemies = 1,             //敌人
    Player = 2,              //玩家
    EnemiesOnlyInAttack = 3, //攻击阶段的敌人
}
