/*
 * Shared enums and one struct for battles, buffs, card chains and attribute rewards. Most enums
 * give explicit values, so those members keep their numbers if they are reordered. BattleEvent
 * numbers its members implicitly from 0.
 */
using UnityEngine;


////////////////////////////////////////////
///////// Events Begin
public enum BattleEvent
{
	/// <summary>
	/// Values follow declaration order from 0, so inserting a member in the middle shifts every
	/// later value.
	/// </summary>
	CardBeDiscard = 0,
	CardBeUsed,
	PlayerDrawCard,
	PlayerAttackMonster,
	PlayerDefence,
	PlayerStateChange,
	BattleRoundChange,
    MonsterDead,
	PlayerSkipAction,
	EquipmentBeUsed,
	MonsterBeCallUp,

	MonsterTransfer,
	MonsterTransform,
	MonsterSpecialAttack,

	PlayerDead,
	BattleEndSettle,
	PlayerBuffEffect,
	PlayerDamageInflict,
	RoundStateChange,
	TipsChange,
	LimitEffectEnable,
}
///////// Events End
///////////////////////////////////////////


////////////////////////////////////////////
///////// Buff Begin
public enum BuffType
{
	None = 0,

	//	Increasing Effects.
	DamageEnhance = 4,
	/// <summary>
	/// The explicit values interleave the increasing and debuff groups, so a group cannot be told
	/// apart by its number range.
	/// </summary>
	CripplingBlowsUp = 5,
	ActionConsumeDown = 6,
	Preparation = 7,
	ActionRecoverUp = 8,
	Sharp = 10,
	MasterOfDefence = 11,
	Agile = 12,
	MasterOfFight = 13,
	ExpertOfFight = 14,

	//	Debuff Effects.
	Poison = 1,
	Burning = 2,
	Bleeding = 3,
	ActionRecoverDown = 9,
	Slowing = 15,
	Doubting = 16,
	Giddying = 17,
    Hidden = 18,

	//	Special Effects
	ProbabilisticDamageEnchance = 101,
	/// <summary>
	/// Implicit values continue from 101, so this is 102, then 103, 104 and 105 for
	/// SourceOfCorrupt.
	/// </summary>
	DrawCardRecoveLife,
	ImmunePoison,
	DamageDebuff,

	SourceOfCorrupt,

	//	Distance
	Distance = 201

}

public enum BuffEffectType
{
	Properties = 0,
	Limit,
}

public enum BuffEnhanceType
{
	Enhance,
	Debuff
}

public enum BuffSourceType
{
	Unknown = 0,
	PlayerCard,
	Equipment,
	MonsterCard,
	AttributeReward,
}
///////// Buff End
///////////////////////////////////////////


////////////////////////////////////////////
///////// PlayerCard.structs Begin
public enum BreakChainType
{
	/// <summary>
	/// Starts at 1, so default(BreakChainType), which is 0, matches no named member.
	/// </summary>
	NotBreak = 1,
	Break,

}
///////// PlayerCard.structs End
///////////////////////////////////////////


////////////////////////////////////////////
///////// AttributeReward Begin
public struct AttributeRewardProperties
{
	public int id;

	public AttributeRewardEffectType effectType;

	public string name;
	public string description;

	public PlayerStateEnhance stateEnhance;

	public int damageEnhanceForDoubtTarget;

	public string specialEffectDefine;
}

public enum AttributeRewardEffectType
{
	/// <summary>
	/// Also starts at 1, so a zeroed AttributeRewardProperties has an effectType with no named
	/// member.
	/// </summary>
	Directly = 1,
	Buff = 2,
}
///////// AttributeReward End
///////////////////////////////////////////
