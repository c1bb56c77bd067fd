/*
 * A player effect whose Apply adds its value to the payload's damage enhance on targets in doubt,
 * so several such effects stack.
 */
using UnityEngine;

/// <summary>
/// 影袭，确认目标状态，增加额外伤害
/// </summary>
public class PlayerEffectSinisterStrike : PlayerEffect {

    private int damageEnhanceValue; // 对不明状态目标增加伤害

    public PlayerEffectSinisterStrike(int damageEnhanceValue) : base(PlayerEffectType.SinisterStrike) {
        this.damageEnhanceValue = damageEnhanceValue;
    }

    public override PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload) {
        effectUsePayload.damageEnhanceOnTargetInDoubt += damageEnhanceValue;
        return effectUsePayload;
    }
}
