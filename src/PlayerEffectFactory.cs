/*
 * Builds player effects from definition strings of the form name or name(args). CreateByName
 * splits off the name and the argument text, GetEffectTypeByName maps the name to a
 * PlayerEffectType, and Create picks the concrete class and parses the arguments with
 * ArgumentParseUtil. Several types share PlayerEffectAddBuff and differ only in buff type. Unknown
 * names give None, and Create returns null for that.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对自身效果工厂
/// </summary>
public class PlayerEffectFactory {

    // 技能名字与Id的对应字典
    static private Dictionary<string, int> effectIdsByName;

    /// <summary>
    /// 用技能定义字符串创建技能对象
    /// </summary>
    public static PlayerEffect CreateByName(string playerEffectDefine) {
        string effectName = null;
        string args = null;

        // Only the first '(' and the first ')' are used. For example, "光耀(3)" gives '(' at 2 and
        // ')' at 4, so the name is "光耀" and the args are "3".
        int barIndexFirst = playerEffectDefine.IndexOf('(');
        int barIndexSecond = playerEffectDefine.IndexOf(')');
        // Without '(' the whole string is the name and args stays null.
        if (barIndexFirst < 0) {
            effectName = playerEffectDefine;
        } else {
            // A '(' with no ')' throws. If ')' comes before '(', the negative Substring length
            // throws instead.
            if (barIndexSecond < 0) {
                throw new Exception("buff定义格式错误");
            }
            effectName = playerEffectDefine.Substring(0, barIndexFirst);
            args = playerEffectDefine.Substring(barIndexFirst + 1, barIndexSecond - barIndexFirst - 1);
        }
        // Names that are not recognized become None, and Create returns null for None.
        PlayerEffectType type = GetEffectTypeByName(effectName);
        return Create(type, args);
    }

    public static PlayerEffect Create(PlayerEffectType effectType, string args) {
        switch (effectType) {
            case PlayerEffectType.Glorious:
                return new PlayerEffectGlorious(
                    ArgumentParseUtil.ReadArgAsInt(args, 0));

            // Horn is built as a PlayerEffectAddBuff with the DrawCardRecoveLife buff, not as a
            // PlayerEffectHorn.
            case PlayerEffectType.Horn:
                return new PlayerEffectAddBuff(
                    PlayerEffectType.Horn,
                    BuffType.DrawCardRecoveLife, 
                    ArgumentParseUtil.ReadArgAsIntArray(args, null));

            case PlayerEffectType.Concoction:
                return new PlayerEffectConcoction();

            case PlayerEffectType.SourceOfCorrupt:
                return new PlayerEffectSourceOfCorrupt();

            // This is the only type whose arguments are parsed as floats, so it selects the float
            // constructor of PlayerEffectAddBuff.
            case PlayerEffectType.ExtraordinaryHit:
                return new PlayerEffectAddBuff(    
                    PlayerEffectType.ExtraordinaryHit,
                    BuffType.ProbabilisticDamageEnchance,
                    ArgumentParseUtil.ReadArgAsFloatArray(args, null));

            // Glorious, this type and SinisterStrike each read one int argument, from position 0.
            case PlayerEffectType.ForceOfCripplingBlows:
                return new PlayerEffectForceOfCripplingBlows(
                    ArgumentParseUtil.ReadArgAsInt(args, 0));

            case PlayerEffectType.Sharp:
                return new PlayerEffectAddBuff(
                    PlayerEffectType.Sharp,
                    BuffType.Sharp,
                    ArgumentParseUtil.ReadArgAsIntArray(args, null));

            case PlayerEffectType.MasterOfDefence:
                return new PlayerEffectAddBuff(
                    PlayerEffectType.MasterOfDefence,
                    BuffType.MasterOfDefence,
                    ArgumentParseUtil.ReadArgAsIntArray(args, null));

            case PlayerEffectType.Agile:
                return new PlayerEffectAddBuff(
                    PlayerEffectType.Agile,
                    BuffType.Agile,
                    ArgumentParseUtil.ReadArgAsIntArray(args, null));

            case PlayerEffectType.SinisterStrike:
                return new PlayerEffectSinisterStrike(
                    ArgumentParseUtil.ReadArgAsInt(args, 0));

            case PlayerEffectType.MasterOfFight:
                return new PlayerEffectAddBuff(
                    PlayerEffectType.MasterOfFight,
                    BuffType.MasterOfFight,
                    ArgumentParseUtil.ReadArgAsIntArray(args, null));

            case PlayerEffectType.ExpertOfFight:
                return new PlayerEffectAddBuff(
                    PlayerEffectType.ExpertOfFight,
                    BuffType.ExpertOfFight,
                    ArgumentParseUtil.ReadArgAsIntArray(args, null));

        }
        // Reached for None and for any type without a case, so callers of CreateByName must handle
        // null.
        return null;
    }

    public static PlayerEffectType GetEffectTypeByName(string name) {
        // A null or empty name returns None before the switch.
        if (name == null || name.Length == 0) {
            return PlayerEffectType.None;
        }

        // Matching is exact and case-sensitive with no trimming, so a name with spaces around it
        // gives None.
        switch (name) {
            case "光耀":
                return PlayerEffectType.Glorious;

            case "号角":
                return PlayerEffectType.Horn;

            case "化合物":
                return PlayerEffectType.Concoction;

            case "腐源":
                return PlayerEffectType.SourceOfCorrupt;

            case "卓越一击":
                return PlayerEffectType.ExtraordinaryHit;

            case "破甲之力":
                return PlayerEffectType.ForceOfCripplingBlows;

            case "敏锐":
                return PlayerEffectType.Sharp;

            case "防御专家":
                return PlayerEffectType.MasterOfDefence;

            case "迅捷":
                return PlayerEffectType.Agile;

            case "影袭":
                return PlayerEffectType.SinisterStrike;

            case "战斗大师":
                return PlayerEffectType.MasterOfFight;

            case "战斗专家":
                return PlayerEffectType.ExpertOfFight;
        }
        return PlayerEffectType.None;
    }
}
