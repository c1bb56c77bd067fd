/*
 * Static helpers that decide, from a card or equipment payload, whether a hurt or effect animation
 * should play, and how long a group of monster cards takes to enter the battleground. The two
 * player-card checks return false on a null payload and share the same short-range distance rule.
 * The equipment check reads its payload without a null test.
 */
using DG.Tweening;
using UnityEngine;

public class AnimationUtil
{
    public AnimationUtil(){
    }

    /// <summary>
    /// The entrance time grows by one stagger step for each monster after the first: for count 3 it
    /// is 0.1 + 0.8 + 0.2 * 2 = 1.3, and a count of 0 gives 0.7.
    /// </summary>
    public static float GetMonsterCardEnterBattlegroudDuration(int count){
        float animationDuration = Constants.MonsterAnimation.ShowInBattlegroundDuration;
        float durationDiff = Constants.MonsterAnimation.ShowEnterBattlegroundDelay;
        return Constants.MonsterAnimation.ShowInBattlegroundDelay + animationDuration + durationDiff * (count - 1);
    }

    /// <summary>
    /// Returns true when the card deals attack above 0, or when it puts at least one buff of the
    /// Debuff kind on the monster; buffs of any other enhance kind do not count. monsterCard is
    /// only read for short-range cards.
    /// </summary>
    public static bool IsDefenceCardCauseHurtAnimation(PlayerCardUsePayload playerCardUsePayload, NewMonsterCard monsterCard){
        if(playerCardUsePayload == null){
            return false;
        }
        // A short-range card misses a monster whose distance is above 0, so no hurt animation
        // plays.
        if(playerCardUsePayload.hitRangeType == PlayerCardHitRangeType.Short){
            if(monsterCard.Properties.distance > 0){
                return false;
            }
        }
        if(playerCardUsePayload.attack > 0){
            return true;
        }
        bool isDebuffOnMonster = false;
        foreach (Buff monsterBuff in playerCardUsePayload.buffsToMonster)
        {
            if(monsterBuff.enhanceType == BuffEnhanceType.Debuff){
                isDebuffOnMonster = true;
                break;
            }
        }
        return isDebuffOnMonster;
    }

    /// <summary>
    /// Uses the same range rule as IsDefenceCardCauseHurtAnimation, but only attack counts, so a
    /// card that only debuffs gives no hurt effect.
    /// </summary>
    public static bool IsPlayerCardCauseHurtEffect(PlayerCardUsePayload playerCardUsePayload, NewMonsterCard monsterCard){
        if(playerCardUsePayload == null){
            return false;
        }
        if(playerCardUsePayload.hitRangeType == PlayerCardHitRangeType.Short){
            if(monsterCard.Properties.distance > 0){
                return false;
            }
        }
        return playerCardUsePayload.attack > 0;
    }

    /// <summary>
    /// An equipmentId of 0 shows nothing. Otherwise any icon-showing buff on the player or on all
    /// monsters, or positive damage to all monsters or to the player, is enough, and the scan stops
    /// at the first one found.
    /// </summary>
    public static bool IsEquipmentShowEffectAnimationInStart(PlayerEffectUsePayload equipmentEffectPayload){
        if(equipmentEffectPayload.equipmentId == 0){
            return false;
        }
        foreach (Buff buffOnPlayer in equipmentEffectPayload.buffsToPlayer)
        {
            if(buffOnPlayer.ShowIcon){
                return true;
            }
        }
        foreach (Buff buffOnPlayer in equipmentEffectPayload.buffsToAllMonsters)
        {
            if(buffOnPlayer.ShowIcon){
                return true;
            }
        }
        if(equipmentEffectPayload.damageToAllMonsters > 0){
            return true;
        }
        if(equipmentEffectPayload.damageToPlayer > 0){
            return true;
        }
        return false;
    } 
}
