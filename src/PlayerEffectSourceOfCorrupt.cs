/*
 * An argument-free player effect. Each Apply adds a new SourceOfCorruptBuff, stamped with this
 * effect's source, to the player's buffs.
 */
using UnityEngine;

/// <summary>
/// 腐源
/// </summary>
public class PlayerEffectSourceOfCorrupt : PlayerEffect {

    public PlayerEffectSourceOfCorrupt() : base(PlayerEffectType.SourceOfCorrupt) {
    }

    public override PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload) {
        SourceOfCorruptBuff sourceOfCorruptBuff = new SourceOfCorruptBuff();
        sourceOfCorruptBuff.SetSource(this.SourceType, this.SourceId);
        effectUsePayload.buffsToPlayer.Add(sourceOfCorruptBuff);
        return effectUsePayload;
    }
}
