/*
 * Builds monster features from a text definition. CreateAll splits the text on semicolons, drops
 * blank pieces and passes each one to CreateByName, which separates a name from an optional
 * bracketed argument string. GetFeatureEffectTypeByName maps the name to a type, and Create builds
 * the matching class, parsing the arguments with ArgumentParseUtil. Unknown names map to None,
 * give null and are left out of the list.
 */
using System;
using System.Collections.Generic;
public class MonsterFeatureFactory
{
	public static List<MonsterFeature> CreateAll(string allFeatureEffectDefine)
	{
		// Null, empty or whitespace-only text gives an empty list rather than an exception.
		if (allFeatureEffectDefine == null || allFeatureEffectDefine.Trim().Length == 0)
		{
			return new List<MonsterFeature>();
		}
		List<string> singleDefineGroup = new List<string>();
		List<MonsterFeature> featureEffects = new List<MonsterFeature>();
		// For example "A(1,2); ;B" splits into "A(1,2)", " " and "B", and the blank middle piece
		// is dropped below.
		string[] splittedSingleEffectDefine = allFeatureEffectDefine.Trim().Split(new char[] { ';' });
		foreach (var item in splittedSingleEffectDefine)
		{
			if (item.Trim().Length > 0)
			{
				singleDefineGroup.Add(item.Trim());
			}
		}
		foreach (var single in singleDefineGroup)
		{
			var result = CreateByName(single);
			// Null results come from names that match no type; they are skipped, so one unknown
			// entry does not stop the rest.
			if (result != null)
			{
				featureEffects.Add(result);
			}
		}
		return featureEffects;
	}
	public static MonsterFeature CreateByName(string singleEffectDefine)
	{
		string effectName = null;
		string effectArgs = null;

		// Only the first '(' and the first ')' are considered.
		int lpIndex = singleEffectDefine.IndexOf('(');   // 找到左括号
		int rpIndex = singleEffectDefine.IndexOf(')');    // 找到右括号
		// Without '(' the whole text is the name and effectArgs stays null.
		if (lpIndex < 0)
		{
			//  没有参数
			effectName = singleEffectDefine;
		}
		else
		{
			if (rpIndex < 0)
			{
				// A '(' with no ')' throws; a ')' that comes before '(' gives a negative length,
				// and Substring throws ArgumentOutOfRangeException.
				throw new Exception("buff定义格式错误");
			}
			effectName = singleEffectDefine.Substring(0, lpIndex);
			// For "X(3,5)", lpIndex 1 and rpIndex 5 give Substring(2, 3) = "3,5"; any text after
			// ')' is ignored.
			effectArgs = singleEffectDefine.Substring(lpIndex + 1, rpIndex - lpIndex - 1);//用右括号的索引-左括号的索引-1(因为括号内字符数量要比索引值大1)
		}
		MonsterFeatureType type = GetFeatureEffectTypeByName(effectName);
		return Create(type, effectArgs);
	}
	/// <summary>
	/// Returns null for None and for any type without a case. DistanceDefence and LifeSteal ignore
	/// args; the others pass it, even when null, to the parser.
	/// </summary>
	public static MonsterFeature Create(MonsterFeatureType featureType, string args)
	{
		switch (featureType)
		{
			case MonsterFeatureType.Aura:
				return new MonsterFeatureAuraReleaser(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.Rage:
				return new MonsterFeatureRage(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.DeathCallUp:
				// DeathCallUp takes one int, the card id to summon, and Rush takes one bool; the
				// other types take int arrays whose layout is set by each constructor.
				return new MonsterFeatureDeathCallUp(ArgumentParseUtil.ReadArgAsInt(args));
			case MonsterFeatureType.CallUp:
				return new MonsterFeatureCallUp(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.Transfer:
				return new MonsterFeatureTransfer(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.Transform:
				return new MonsterFeatureTransform(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.Rush:
				return new MonsterFeatureRush(ArgumentParseUtil.ReadArgAsBool(args));
			case MonsterFeatureType.DistanceDefence:
				return new MonsterFeatureDistanceDefence();
			case MonsterFeatureType.SpecialAttack:
				return new MonsterFeatureSpecialAttack(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.Healing:
				return new MonsterFeatureHealing(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.Explosive:
				return new MonsterFeatureExplosive(ArgumentParseUtil.ReadArgAsIntArray(args));
			case MonsterFeatureType.LifeSteal:
				return new MonsterFeatureLifeSteal();
			case MonsterFeatureType.ForceAttack:
				return new MonsterFeatureForceAttack(ArgumentParseUtil.ReadArgAsIntArray(args));
			default:
				return null;
		}
	}

	public static MonsterFeatureType GetFeatureEffectTypeByName(string name)
	{
		// A null or empty name, as from "(1)" with nothing before the bracket, maps to None.
		if (name == null || name.Length == 0)
		{
			return MonsterFeatureType.None;
		}
		switch (name)
		{
			case "光环":
				return MonsterFeatureType.Aura;
			case "愤怒":
				return MonsterFeatureType.Rage;
			case "死亡召唤":
				return MonsterFeatureType.DeathCallUp;
			case "召唤":
				return MonsterFeatureType.CallUp;
			case "转化":
				return MonsterFeatureType.Transfer;
			case "变身":
				return MonsterFeatureType.Transform;
			case "冲锋":
				return MonsterFeatureType.Rush;
			case "远程防御":
				return MonsterFeatureType.DistanceDefence;
			case "特殊攻击":
				return MonsterFeatureType.SpecialAttack;
			case "治疗":
				return MonsterFeatureType.Healing;
			case "自爆":
				return MonsterFeatureType.Explosive;
			case "吸血":
				return MonsterFeatureType.LifeSteal;
			case "强攻":
				return MonsterFeatureType.ForceAttack;
		}
		// Names must match exactly; "X (1)" yields the name "X " with a trailing space, which
		// falls through to None.
		return MonsterFeatureType.None;
	}
}
