/// <summary>
/// 小关卡的种类，即关卡表中“战斗场数”的值：同一关卡里按这个顺序进行。
/// </summary>
public enum GameRules
{
    /// <summary>
    /// Values start at 1 and match the numbers in the table, so they must not be renumbered.
    /// </summary>
    BATTLE_GROUP_NORMAL = 1,//普通
    BATTLE_GROUP_GUARD = 2,//守卫
    BATTLE_GROUP_CAMP = 3,//营地
    BATTLE_GROUP_STORY = 4,//剧情
    BATTLE_GROUP_TUTRIAL = 5,//教学
    BATTLE_GROUP_BOSS = 6,//Boss
}
