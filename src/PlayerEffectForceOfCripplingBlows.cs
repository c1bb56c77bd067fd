/*
 * A player effect. Each Apply adds a new CripplingBlowsUpRoundBuff carrying the configured value
 * to the player's buffs, stamped with this effect's source.
 */
using UnityEngine;

/// <summary>
/// 破甲之力 每回合开始，所有怪物破甲x
/// </summary>
public class PlayerEffectForceOfCripplingBlows : PlayerEffect {

    private int cripplingBlowsEnhanceValue;

    public PlayerEffectForceOfCripplingBlows(int cripplingBlowsEnhanceValue) : base(PlayerEffectType.ForceOfCripplingBlows) {
        this.cripplingBlowsEnhanceValue = cripplingBlowsEnhanceValue;
    }

    public override PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload) {
        // A fresh buff is built on every Apply, unlike PlayerEffectAddBuff, which reuses one
        // instance.
        CripplingBlowsUpRoundBuff cripplingBlowsUpRoundBuff = new CripplingBlowsUpRoundBuff(1, cripplingBlowsEnhanceValue);
        cripplingBlowsUpRoundBuff.SetSource(this.SourceType, this.SourceId);
        effectUsePayload.buffsToPlayer.Add(cripplingBlowsUpRoundBuff);
        return effectUsePayload;
    }
}
