using UnityEngine;

/// <summary>
/// 怪兽卡牌的状态
/// </summary>
public struct MonsterCardState
{
    // 标记怪兽是否死亡
    public bool dead;
    // 死亡后中断后续状态逻辑
    public bool skipFeatureEffectStage;
    // 跳过攻击阶段
    public bool skipAttackStage;
    // 接触限定时禁用距离减少
    public bool skipDecreaseDinstance;
    // 无视玩家给的闪避buff
    public bool skipDodgeJudge;
    // 闪避buff消耗回合数
    public int selfDodgeConsume;
    // 二段攻击回合次数
    public int selfDoubleHitsConsume;
}
