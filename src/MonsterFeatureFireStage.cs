using UnityEngine;

/// <summary>
/// 怪兽词条生效阶段
/// </summary>
public enum MonsterFeatureFireStage
{
    /// <summary>
    /// Passive is 0, so a stage that was never set reads as passive.
    /// </summary>
    Passive = 0,//被动
    Instant = 1,//即时
    Initiative = 2,//主动
}
