using UnityEngine;

public enum RoundType
{
    /// <summary>
    /// None is 0, the default before any round is set.
    /// </summary>
    None = 0,
    AttackRound = 1,//玩家攻击阶段
    DefenceRound = 2,//玩家防御阶段
    EnemyRound = 3,//敌人行为阶段
    ReinforcementRound = 4,//支援敌人阶段
}
