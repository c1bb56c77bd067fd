/*
 * String keys that name game events, each value identical to its field name. Code that registers a
 * listener and code that raises the event match only when both use the same string. The fields are
 * mutable statics, not constants, so reassigning one changes the key for every later use.
 */
using UnityEngine;
public class EventName
{
    public static string PlayerDiscardCard = "PlayerDiscardCard";
    public static string PlayerGetCard = "PlayerGetCard";
    public static string PlayerCardDealAgain = "PlayerCardDealAgain";
    public static string PlayerAttackRound = "PlayerAttackRound";
    public static string PlayerGuardRound = "PlayerGuardRound";
    public static string MonsterRound = "MonsterRound";
    public static string UpdateCombat = "UpdateCombat";
    public static string UpdateUIMessage = "UpdateUIMessage";
    public static string UpdatePlayerUIMessage = "UpdatePlayerUIMessage";
    public static string GiddyRoundAllMonster = "GiddyRoundAllMonster";
    public static string DoubtRoundAllMonster = "DoubtRoundAllMonster";
    public static string MonsterFeatureInit = "MonsterFeatureInit";
    public static string PlayerCurLifeChange = "PlayerCurLifeChange";
    public static string DropCardAnimFinished = "DropCardAnimFinished";
}
