using UnityEngine;

/// <summary>
/// 装备的类型
/// </summary>
public enum EquipType
{
	/// <summary>
	/// Values start at 1, so a default EquipType of 0 matches no named member.
	/// </summary>
	Armor = 1,//防具
	Decoration = 2,//饰品
    Goods = 3,//消耗品
}

/// <summary>
/// 装备属性
/// </summary>
public struct EquipmentProperties
{
	public int id;//装备的数字id来自文档
	public string EquipID;//装备的文字id来自文档
    public string name;//装备名字
	public string ShowText;//装备显示文字
	public EquipType type;//装备类型
	public PlayerStateEnhance playerStateEnhance;//基础生命力和行动力提升
	/// <summary>
	/// A float chance that goes with doubtToAllRound below; the two work as a pair.
	/// </summary>
	public float doubtToAllChance;//迷惑敌人几率
	public int doubtToAllRound;//迷惑敌人回合数
	public int actinoRecoverEnhanceValue;//行动力回复增加数值
	public int actinoRecoverEnhanceRound;//行动力回复增加回合数
	public int allAttackCardDamageEnhanceValue;//攻击类卡牌伤害增强
	/// <summary>
	/// Chance and value work as a pair, apart from the flat all-card bonus above.
	/// </summary>
	public float attackCardDamageEnhanceChance;//攻击词条伤害增强几率
	public int attackCardDamageEnhanceValue;//攻击词条伤害增强值
	public bool poisonImmune;//免疫中毒
	public string specialEffectDefine;//特殊词条效果
}
