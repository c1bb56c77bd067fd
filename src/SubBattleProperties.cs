using System.Collections.Generic;

/// <summary>
/// 小战斗属性
/// </summary>
public struct SubBattleProperties
{
    /// <summary>
    /// 载入顺序
    /// </summary>
    public int battleSort;
    /// <summary>
    /// 怪物配置
    /// </summary>
    public List<MonsterBattleProperties> monsterConfig;
}
