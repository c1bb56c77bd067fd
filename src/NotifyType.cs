using UnityEngine;

/// <summary>
/// 消息推送类型
/// </summary>
public enum NotifyType
{
    None = 0,
    OutOfRange = 1,//超出攻击范围
    LackOfAction = 2,//行动力不足提示
    LackOfHidden = 3,//隐秘值不足
    LackOfAtrocity = 4,//残忍值不足
    UseItInPlayerState = 5,//消耗品在玩家行动阶段使用提示
    UseItInDefenceStage = 6,//消耗品在防御阶段使用提示
    /// <summary>
    /// 7 covers drawing and 8 covers redrawing; both show when action is too low.
    /// </summary>
    CantDrawCardBecauseLackOfAction = 7,//因没有手牌，行动力不足，不能抽牌
    CantReDarwCardBecauseLackOfAction = 8,//因没有手牌，行动力不足，不能重新抽牌
    HandCardIsFull = 9,//手牌全满，不能抽牌
}
