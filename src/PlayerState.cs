using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家状态：玩家在战斗中的状态，包含生命力、防御值、三个词条的当前值及最大值
/// </summary>
public struct PlayerState
{
	/// <summary>
	/// Built per battle; life and reviveHasUsed match the fields kept in CareerState.
	/// </summary>
	public int careerId;//职业id
	public bool isDead;//死亡标记
	public bool reviveHasUsed;//不死鸟复活能力已经使用
	/// <summary>
	/// The current value should stay between 0 and lifeTotal; the struct itself does not enforce
	/// it.
	/// </summary>
	public int life;//当前生命力
	public int lifeTotal;//生命力
	public int defence;//防御力
	public int action;//行动力，当前值
	public int hidden;//隐秘值，当前值
	public int atrocity;//残忍值，当前值
	/// <summary>
	/// Each Total is the cap for the current value above it.
	/// </summary>
	public int actionTotal;//行动力，最大值
	public int hiddenTotal;//隐秘值，最大值
	public int atrocityTotal;//残忍值，最大值
	/// <summary>
	/// Increase and decrease below adjust this base amount.
	/// </summary>
	public int actionRecover;//回合开始时，玩家行动力的恢复量
	public bool inAttackChain;//在攻击词条的连锁中
	/// <summary>
	/// Lists are null in a default struct until assigned.
	/// </summary>
	public List<Equipment> equipments;//携带装备
	public List<AttributeRewardProperties> attributeRewards;//词条奖励
	public int damageEnhanceValue;//限定伤害增幅
	public int cripplingBlowsEnhanceValue;//致残增幅
	public int actionRecoverIncrease;//行动力回复增加
	public int actionRecoverDecrease;//行动力回复减少
	public int cardUseActionConsumeDecrease;//卡牌行动力消耗减少
	public int attackCardUseActionConsumeDecrease;//攻击类卡牌行动力消耗减少
	public int defenceCardUseActionConsumeDecrease;//防御类卡牌行动力消耗减少
	public int damageEnhanceOnTargetInDoubt;//对迷惑目标伤害增幅
	public int attackCardDoubtRounds;//攻击类词条群体迷惑回合数
}
