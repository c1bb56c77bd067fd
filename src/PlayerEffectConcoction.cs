/*
 * A random player effect. Each Apply picks one of three outcomes with equal chance and writes it
 * into the payload.
 */
using System;
using UnityEngine;

/// <summary>
/// 化合物
/// </summary>
public class PlayerEffectConcoction : PlayerEffect {

    public PlayerEffectConcoction() : base(PlayerEffectType.Concoction) {
    }

    public override PlayerEffectUsePayload Apply(PlayerEffectUsePayload effectUsePayload) {
        // Unity's integer Random.Range excludes its upper bound, so the result is 1, 2 or 3, each
        // about a third of the time.
        int testValue = UnityEngine.Random.Range(1, 4);
        Debug.Log("获得不稳定化合物效果 " + testValue);
        switch (testValue) {
            case 1:
                return Effect1(effectUsePayload);
            case 2:
                return Effect2(effectUsePayload);
            case 3:
                return Effect3(effectUsePayload);
        }
        return effectUsePayload;
    }

    /// <summary>
    /// 对所有怪物造成3伤害，自受1伤害
    /// </summary>
    private PlayerEffectUsePayload Effect1(PlayerEffectUsePayload effectUsePayload) {
        // Adding lets this damage stack with damage other effects have already put in the payload.
        effectUsePayload.damageToAllMonsters += 3;
        // This assigns rather than adds, so it replaces any damage to the player already in the
        // payload.
        effectUsePayload.damageToPlayer = 1;
        return effectUsePayload;
    }

    /// <summary>
    /// 抽到攻击牌额外造成1伤害
    /// </summary>
    private PlayerEffectUsePayload Effect2(PlayerEffectUsePayload effectUsePayload) {
        // A new buff is made on each Apply and given this effect's source.
        DamageDebuffInBattleBuff damageDebuffInBattleBuff = new DamageDebuffInBattleBuff(1);
        damageDebuffInBattleBuff.SetSource(this.SourceType, this.SourceId);
        effectUsePayload.buffsToPlayer.Add(damageDebuffInBattleBuff);
        return effectUsePayload;
    }

    /// <summary>
    /// 攻击力+4，受1伤
    /// </summary>
    private PlayerEffectUsePayload Effect3(PlayerEffectUsePayload effectUsePayload) {
        DamageEnhanceAttackBuff damageEnhanceAttackBuff = new DamageEnhanceAttackBuff(1, 4);
        damageEnhanceAttackBuff.SetSource(this.SourceType, this.SourceId);
        effectUsePayload.buffsToPlayer.Add(damageEnhanceAttackBuff);
        // Like Effect1, this assigns the self damage instead of adding to it.
        effectUsePayload.damageToPlayer = 1;
        return effectUsePayload;
    }
}
