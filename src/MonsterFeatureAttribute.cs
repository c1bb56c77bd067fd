using UnityEngine;

/// <summary>
/// 怪兽词条作用的属性
/// </summary>
public enum MonsterFeatureAttribute
{
    /// <summary>
    /// Starts at 1, so a default value of 0 matches no member.
    /// </summary>
    Attack = 1,//攻击力
    Dodge = 2,//闪避
    Defence = 3,//防御力
    Thorns = 4,//反伤
    Distance = 5,//距离
    Life = 6,//生命力
    DoubleHits = 7,//二段攻击
    CripplingBlows = 8,//致命弱点
    LifeRecover = 9,//回复生命力
}
