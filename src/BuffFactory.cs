/*
 * Builds Buff instances from a type plus arguments. Create parses string arguments through
 * ArgumentParseUtil, and the two CreateWithArgs overloads take int or float arrays. CreateByDefine
 * splits a "name(args)" text, maps the name to a BuffType and passes the result on to Create. A
 * type that a method does not handle is logged and gives null, while None gives null without a
 * log.
 */
using System;
using UnityEngine;

public class BuffFactory {
    public static Buff Create(BuffProperties properties, string args) {
        switch(properties.type) {
            case BuffType.None:
                return null;
            case BuffType.Poison:
                // Poison, Bleeding and Burning ignore args and use only the round count, so
                // Bleeding gets its default damage.
                return new PoisonBuff(properties.lastRounds);
            case BuffType.Bleeding:
                return new BleedingBuff(properties.lastRounds);
            case BuffType.Burning:
                return new BurningBuff(properties.lastRounds);
			case BuffType.Preparation:
				return new PreparationBuff(properties.lastRounds, ArgumentParseUtil.ReadArgAsInt(args, 0));
			case BuffType.CripplingBlowsUp:
				return new CripplingBlowsUpBuff(properties.lastRounds, ArgumentParseUtil.ReadArgAsInt(args, 0));
			case BuffType.Hidden:
				return new HiddenBuff(properties.lastRounds, ArgumentParseUtil.ReadArgAsIntArray(args));
			default:
				Debug.Log("未知的buff类型");
				return null;
		}
	}

	public static Buff CreateWithArgs(BuffType type, int[] args) {
		switch(type) {
		case BuffType.None:
			return null;
		case BuffType.DrawCardRecoveLife:
			// Each case reads fixed array positions, so args must hold at least as many items as
			// the case uses: two here, one for Sharp, three for MasterOfFight.
			return new DrawCardRecoveLifeBuff(args[0], args[1]);
		case BuffType.Sharp:
			return new SharpBuff(args[0]);
		case BuffType.MasterOfDefence:
			return new MasterOfDefenceBuff(args[0], args[1]);
		case BuffType.Agile:
			return new AgileBuff(args[0], args[1]);
		case BuffType.MasterOfFight:
			return new MasterOfFightBuff(args[0], args[1], args[2]);
		case BuffType.ExpertOfFight:
			return new ExpertOfFightBuff(args[0], args[1]);
		default:
			Debug.Log("未知的buff类型");
			return null;
		}
	}

	public static Buff CreateWithArgs(BuffType type, float[] args) {
		switch (type) {
		case BuffType.None:
			return null;
		case BuffType.ProbabilisticDamageEnchance:
			// The second value is cast to int, which truncates, so 2.7 becomes 2.
			return new ProbabilisticDamageEnchanceBuff(args[0], (int)args[1]);
		default:
			Debug.Log("未知的buff类型");
			return null;
		}
	}


	/// <summary>
	/// 使用字符串定义创建一个buff
	/// </summary>
	/// <param name="buffDefine">buff的定义字符串。
	/// 这是一个类似函数调用的表达式：类型(参数)；
	/// 字符0表示没有buff；对于参数的类型，比如方法接受int参数，
	/// 就应当传递一个int字符进去，否则会出错
	/// 例如： 伺机待发(2)</param>
	/// <param name="lastRounds">buff的持续回合</param>
	public static Buff CreateByDefine(string buffDefine, int lastRounds) {
		// A null text, or one that trims to "0", means no buff.
		if(buffDefine == null || buffDefine.Trim() == "0") {
			return null;
		}
		buffDefine = buffDefine.Trim();
		string buffName = null, buffArgs = null;
		int lpIndex = buffDefine.IndexOf('(');
		// Only the first '(' and the first ')' are used, and the ')' must come after the '(' or
		// Substring throws.
		int rpIndex = buffDefine.IndexOf(')');
		if (lpIndex < 0) {
			buffName = buffDefine;
		} else {
			if (rpIndex < 0) {
				throw new Exception("buff定义格式错误");
			}
			buffName = buffDefine.Substring(0, lpIndex);
			// For "X(3,4)", lpIndex is 1 and rpIndex is 5, so the length is 5-1-1=3 and buffArgs
			// is "3,4". Without parentheses, buffArgs stays null.
			buffArgs = buffDefine.Substring(lpIndex + 1, rpIndex - lpIndex - 1);
		}
		// Names that are not recognised become None, so Create returns null for them without
		// logging.
		BuffType buffType = GetBuffTypeByName(buffName);
		return Create(new BuffProperties(buffType, lastRounds), buffArgs);
	}

	private static BuffType GetBuffTypeByName(string name) {
		if (name == null) {
			return BuffType.None;
		}
		switch (name) {
		case "伺机待发":
			return BuffType.Preparation;
		case "破甲提升":
			return BuffType.CripplingBlowsUp;
		case "隐匿":
			return BuffType.Hidden;
		default:
			return BuffType.None;
		}
	}
}
