/*
 * Carries the results of one equipment effect, with both buff lists started empty for callers to
 * fill.
 */
using System.Collections.Generic;

public class PlayerEffectUsePayload {
    public int equipmentId;
	public List<Buff> buffsToPlayer;
	public List<Buff> buffsToAllMonsters;
	public int damageToPlayer;
	public int damageToAllMonsters;
	public int allAttackCardDamageEnhanceValue;
	public int damageEnhanceOnTargetInDoubt;
	public PlayerEffectUsePayload() {
		buffsToPlayer = new List<Buff>();
		buffsToAllMonsters = new List<Buff>();
	}
}
