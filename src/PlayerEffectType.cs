using UnityEngine;

/// <summary>
/// 玩家状态类型
/// </summary>
public enum PlayerEffectType
{
    /// <summary>
    /// None is 0, the default state; the other values name one effect each.
    /// </summary>
    None = 0,
    Glorious = 1,//光荣
    Horn = 2,//号角
    Concoction = 3,//调製药剂
    SourceOfCorrupt = 4,//腐化之源
    ExtraordinaryHit = 5,//非常规攻击
    ForceOfCripplingBlows = 6,//弱点加强
    Sharp = 7,//猛击
    MasterOfDefence = 8,//防御名手
    Agile = 9,//闪避高手
    SinisterStrike = 10,//邪门一击
    MasterOfFight = 11,//战斗大师
    ExpertOfFight = 12,//战斗高手
}
