using UnityEngine;

/// <summary>
/// 怪兽战斗属性
/// </summary>
public struct MonsterBattleProperties
{
    //怪兽id
    public int cardId;
    //怪兽的站位编号
    public MonsterPosition position;
}
