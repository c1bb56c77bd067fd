using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战场上怪兽持有器
/// </summary>
public struct MonsterCardsHolder
{
    //当前战场怪物
    public List<NewMonsterCard> battleground;
    //敌人的增援列表
    public List<List<NewMonsterCard>> allEnemies;
}
