/*
 * A generic player effect. It builds one buff through BuffFactory at construction, from int or
 * float args. Each Apply stamps that buff with this effect's source and adds it to the player's
 * buffs.
 */
using UnityEngine;

/// <summary>
/// 对自己添加Buff的效果的基类
/// </summary>
public class PlayerEffectAddBuff : PlayerEffect {

    private Buff buffToPlayer;

    public PlayerEffectAddBuff(PlayerEffectType effectType, BuffType buffType, int[] args = null) : base(effectType) {
        this.buffToPlayer = BuffFactory.CreateWithArgs(buffType, args);
    }

    public PlayerEffectAddBuff(PlayerEffectType effectType, BuffType buffType, float[] args = null) : base(effectType) {
        this.buffToPlayer = BuffFactory.CreateWithArgs(buffType, args);
    }

    public override PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload) {
        buffToPlayer.SetSource(this.SourceType, this.SourceId);
        // The same buff instance is added on every Apply; no new buff is made.
        effectUsePayload.buffsToPlayer.Add(buffToPlayer);
        return effectUsePayload;
    }
}
