/*
 * Carries the results of one player card use: targets, damage figures, defence, resource recovery,
 * rewards triggered by a lethal hit, and buffs. The constructor starts the three lists empty so
 * callers can add entries directly. Player.TakeDamage reads defence from it and treats a null
 * payload as no defence.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlayerCardUsePayload {
	public List<int> effectedMonsterCardIds;
	public int monserThorns;
	public int attack;
	public int cripplingBlows;
	public PlayerCardTargetCount targetCount;
    public PlayerCardHitRangeType hitRangeType;
	public int defence;
	public bool defenceWillAttackBack;
	public int drawCards;
	public bool breakChain;
    public bool ignoreDodge;
	public int distanceIncrease;
	public bool isAttackCard;
	public bool willDodgeAttack;
	public bool willTransferDamage;
	public int actionRecover;
	public int hiddenRecover;
	public int atrocityRecover;
	public int damageEnhanceOnTargetInDoubt;
	public int damageEnhanceOnTargetInWeakness;
	public int damageEnhanceOnTargetWithouDefence;
	public int lifeRecover;
    public bool clearDebuff;
    public int lifeRecoverByLethal;
    public int drawCardsByLethal;
    public int atrocityRecoverByLethal;
    public List<Buff> buffsToPlayer;
    public List<Buff> buffsToMonster;
	public PlayerCardUsePayload() {
		effectedMonsterCardIds = new List<int>();
        buffsToPlayer = new List<Buff>();
        buffsToMonster = new List<Buff>();
	}
}
