/*
 * String constants naming the icon images for combat attributes, all under Image/Attribute. Each
 * is paired with a comment giving its meaning. Attack and AttackLong icons each have a plain form
 * and four suffixed forms: Bleed, Double, Burn and Poison.
 */
using UnityEngine;

/// <summary>
/// Every member is a const string, so C# compiles the value into each caller that reads it through
/// the type name.
/// </summary>
public class AttributeTexPath {

	public const string AttributeNullTexPath = "Image/Attribute/a_Null";//属性缺失贴图路径

	public const string AttackTexPath="Image/Attribute/a_Attack";//未带属性兵刃贴图路径

	public const string AttackBleedTexPath="Image/Attribute/a_Attack_Bleed";//带流血属性兵刃贴图路径

	public const string AttackDoubleTexPath="Image/Attribute/a_Attack_Double";//带连击属性兵刃贴图路径

	public const string AttackBurnTexPath="Image/Attribute/a_Attack_Burn";//带灼烧属性兵刃贴图路径

	public const string AttackPoisonTexPath="Image/Attribute/a_Attack_Poison";//带中毒属性兵刃贴图路径

    /// <summary>
    /// The AttackLong group uses the same suffix set as the Attack group above, with a_AttackLong
    /// as the base name.
    /// </summary>
    public const string AttackLongTexPath = "Image/Attribute/a_AttackLong";//未带属性兵刃贴图路径

    public const string AttackLongBleedTexPath = "Image/Attribute/a_AttackLong_Bleed";//带流血属性兵刃贴图路径

    public const string AttackLongDoubleTexPath = "Image/Attribute/a_AttackLong_Double";//带连击属性兵刃贴图路径

    public const string AttackLongBurnTexPath = "Image/Attribute/a_AttackLong_Burn";//带灼烧属性兵刃贴图路径

    public const string AttackLongPoisonTexPath = "Image/Attribute/a_AttackLong_Poison";//带中毒属性兵刃贴图路径

    public const string CripplingBlowsTexPath="Image/Attribute/a_CripplingBlows";//重击贴图路径

	public const string DefendTexPath="Image/Attribute/a_Defend";//防御贴图路径

	public const string DodgeTexPath="Image/Attribute/a_Dodge";//闪避贴图路径

	public const string RestoreTexPath="Image/Attribute/a_Restore";//回复贴图路径

	public const string ThornsTexPath="Image/Attribute/a_Thorns";//反弹贴图路径

}
