using UnityEngine;

/// <summary>
/// 卡牌使用阶段
/// </summary>
public enum PlayerCardPlayStage
{
    PlayerInAction = 1,//玩家行动阶段
    PlayerDefencing = 2,//玩家防御阶段
    /// <summary>
    /// Equals the two stages added together, but it is a single value, not flags.
    /// </summary>
    PlayerInActionAndDefencing = 3,//都可以
}
