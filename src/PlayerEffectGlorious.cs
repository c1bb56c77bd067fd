/*
 * A player effect whose Apply adds its fixed damage value to the damage dealt to all monsters, so
 * it stacks with other effects.
 */
using UnityEngine;

/// <summary>
/// 光耀
/// </summary>
public class PlayerEffectGlorious : PlayerEffect {

    private int damageValue;

    public PlayerEffectGlorious(int damageValue) : base(PlayerEffectType.Glorious) {
        this.damageValue = damageValue;
    }

    public override PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload) {
        effectUsePayload.damageToAllMonsters += this.damageValue;
        return effectUsePayload;
    }
}
