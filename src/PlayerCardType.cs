using UnityEngine;

/// <summary>
/// 卡牌类型
/// </summary>
public enum PlayerCardType
{
    /// <summary>
    /// None is 0, the default for a card type that was never set.
    /// </summary>
    None = 0,
    Attack = 1,                     //攻击
    Defence = 2,                    //防御
    Special = 3,                    //特殊
    Dodge = 4,                      //闪避
    DamageTransfer = 5,             //伤害转移
}
