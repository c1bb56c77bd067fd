/*
 * A player effect. Each Apply gives all monsters a new DrawCardRecoveLifeBuff, built from the
 * attack-card draw limit and the life recovery value.
 */
using UnityEngine;

/// <summary>
/// 号角
/// </summary>
public class PlayerEffectHorn : PlayerEffect {

    private int attackCardDrawInRoundLimit;
    private int lifeRecover;

    public PlayerEffectHorn(int attackCardDrawInRoundLimit, int lifeRecover) : base(PlayerEffectType.Horn) {
        this.attackCardDrawInRoundLimit = attackCardDrawInRoundLimit;
        this.lifeRecover = lifeRecover;
    }

    /// <summary>
    /// args needs at least two values, in the order draw limit, then life recovery.
    /// </summary>
    public PlayerEffectHorn(int[] args) : this(args[0], args[1]) {
    }

    public override PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload) {
        DrawCardRecoveLifeBuff drawCardRecoveLifeBuff = new DrawCardRecoveLifeBuff(attackCardDrawInRoundLimit, lifeRecover);
        drawCardRecoveLifeBuff.SetSource(this.SourceType, this.SourceId);
        // The buff goes to buffsToAllMonsters, not to the player's list like the other buff
        // effects here.
        effectUsePayload.buffsToAllMonsters.Add(drawCardRecoveLifeBuff);
        return effectUsePayload;
    }
}
