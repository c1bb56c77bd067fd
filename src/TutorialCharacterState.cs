/// <summary>
/// 战斗提示的 id，对应 Tips 表的行；与对应的 NotifyType 取相同的值。
/// </summary>
public enum TutorialCharacterState
{
    CardNotReachTarget = 1,//超出攻击范围
    CardInDefenceCantUse = 5,//防御阶段不能使用
    CardInAttackCantUse = 6,//攻击阶段不能使用
}
