/*
 * Hidden enhance buff that, before each attack made with an attack card, rolls Random.value
 * against damageEnhanceChance. On success it adds damageEnhanceValue to the player's attack damage
 * for that one attack. takeEffected carries the success from BeforeTakerAttack to
 * AfterTakerAttack, which takes the bonus back and clears the flag. The buff never calls
 * ConsumeSelf.
 */
using UnityEngine;

public class ProbabilisticDamageEnchanceBuff : Buff
{   
    private float damageEnhanceChance;
    private int damageEnhanceValue;
    private bool takeEffected;

    public ProbabilisticDamageEnchanceBuff( float damageEnhanceChance, int damageEnhanceValue) : base(BuffType.ProbabilisticDamageEnchance, 1, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.ShowIcon = false;
        this.damageEnhanceChance = damageEnhanceChance;
        this.damageEnhanceValue = damageEnhanceValue;
    }

    public override Buff CloneSelf()
    {
        return new ProbabilisticDamageEnchanceBuff(damageEnhanceChance,damageEnhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {

    }

    protected override void OnRemove(BuffTaker taker)
    {

    }

    public override void BeforeTakerAttack(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType == PlayerCardType.Attack)
        {
            float random = Random.value;
            // Random.value lies between 0 and 1 inclusive, so a chance of 0.25 succeeds on rolls
            // up to 0.25, and a chance of 1 or more always succeeds.
            if (random <= damageEnhanceChance)
            {
                Debug.Log("概率增伤生效，增伤值: "+damageEnhanceValue);
                takeEffected = true;
                (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue);
                this.SendEffectEvent(taker);
            }
        }
    }

    public override void AfterTakerAttack(BuffTaker taker)
    {
        if (takeEffected)
        {
            takeEffected = false;
            (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue, true);
        }
    }
}
