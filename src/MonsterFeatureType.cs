using UnityEngine;

/// <summary>
/// 怪兽词条类型
/// </summary>
public enum MonsterFeatureType
{
    /// <summary>
    /// None is 0, the default for a monster without a feature.
    /// </summary>
    None = 0,
    Aura = 1,//光环
    AuraReceiver = 2,//光环接收者
    Rage = 3,//狂暴
    DeathCallUp = 4,//死亡时，召唤
    CallUp = 5,//召唤
    Transfer = 6,//转移
    Transform = 7,//变身
    Rush = 8,//冲锋
    DistanceDefence = 9,//限定攻击范围
    SpecialAttack = 10,//特殊攻击
    Healing = 11,//治疗
    Explosive = 12,//爆炸
    LifeSteal = 13,//吸血
    ForceAttack = 14,//强制攻击
    IgnoreLimit = 15,//无视限定
    /// <summary>
    /// The two IgnoreLimit values below narrow IgnoreLimit to one effect each.
    /// </summary>
    IgnoreLimitGiddy = 16,//无视限定中的眩晕
    IgnoreLimitDoubting = 17,//无视限定中的迷惑
}
