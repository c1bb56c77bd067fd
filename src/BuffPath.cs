/*
 * Maps a BuffType to the path string of its buff image by appending a per-type file name to the
 * shared buffPath prefix. BuffType.None and any value without a case return null, so callers have
 * to check for null before using the result.
 */
using UnityEngine;

public static class BuffPath
{
    /// <summary>
    /// This prefix is shared by every returned path and ends with a slash, so file names are
    /// appended directly. Changing it moves the image location for all buffs at once.
    /// </summary>
    public const string buffPath = "Image/buff/";
    /// <summary>
    /// File names do not always repeat the enum name. For example, Burning gives
    /// "Image/buff/b_Burn" and Slowing gives "Image/buff/b_Slow", so look up the case rather than
    /// guessing the name.
    /// </summary>
    public static string ReturnBuffImagePath(BuffType buffType)
    {
        switch (buffType)
        {
            case BuffType.None:
                return null;
            case BuffType.Poison:
                return BuffPath.buffPath + "b_Poisoning";
            case BuffType.Burning:
                return BuffPath.buffPath + "b_Burn";
            case BuffType.Bleeding:
                return BuffPath.buffPath + "b_Bleeding";
            case BuffType.DamageEnhance:
                return BuffPath.buffPath + "b_AttackUp";
            case BuffType.CripplingBlowsUp:
                return BuffPath.buffPath + "b_CripplingBlowsUp";
            case BuffType.ActionConsumeDown:
                return BuffPath.buffPath + "b_ActionConsumeDown";
            case BuffType.Preparation:
                return BuffPath.buffPath + "b_Preparation";
            case BuffType.ActionRecoverUp:
                return BuffPath.buffPath + "b_ActionRecoverUp";
            case BuffType.ActionRecoverDown:
                return BuffPath.buffPath + "b_ActionRecoverDown";
            case BuffType.Sharp:
                return BuffPath.buffPath + "b_Sharp";
            case BuffType.MasterOfDefence:
                return BuffPath.buffPath + "b_MasterOfDefence";
            case BuffType.Agile:
                return BuffPath.buffPath + "b_Agile";
            case BuffType.MasterOfFight:
                return BuffPath.buffPath + "b_MasterOfFight";
            case BuffType.ExpertOfFight:
                return BuffPath.buffPath + "b_ExpertOfFight";
            case BuffType.Slowing:
                return BuffPath.buffPath + "b_Slow";
            case BuffType.Doubting:
                return BuffPath.buffPath + "b_Doubt";
            case BuffType.Giddying:
                return BuffPath.buffPath + "b_Giddy";
            case BuffType.Hidden:
                return BuffPath.buffPath + "b_Hidden";
            case BuffType.DamageDebuff:
                return BuffPath.buffPath + "b_DamageDebuff";
            case BuffType.Distance:
                return BuffPath.buffPath + "b_Distance";
            // A BuffType value added later without its own case falls here and silently gets no
            // image.
            default:
                return null;

        }
    }
}
