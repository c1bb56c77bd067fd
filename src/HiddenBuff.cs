/*
 * Enhance buff that raises both the attack damage and the crippling blows of a player and takes
 * both back on removal. ConsumeSelf runs after each attack card the player uses, so lastRounds
 * counts attack cards. The array constructor reads args[0] as the damage value and args[1] as the
 * crippling blows value, so the array needs at least two entries.
 */
using UnityEngine;


public class HiddenBuff : Buff
{
    private int damageEnhanceValue;
    private int cripplingBlowsEnhanceValue;

    public HiddenBuff(int lastRound, int damageEnhanceValue, int cripplingBlowsEnhanceValue) : base(BuffType.Hidden,
        lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.damageEnhanceValue = damageEnhanceValue;
        this.cripplingBlowsEnhanceValue = cripplingBlowsEnhanceValue;
    }

    /// <summary>
    /// Entries after the second are ignored.
    /// </summary>
    public HiddenBuff(int lastRound, int[] args) : this(lastRound , args[0] , args[1])
    {
        
    }

    public override Buff CloneSelf()
    {
        return new HiddenBuff(Properties.lastRounds, damageEnhanceValue, cripplingBlowsEnhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue);
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue, true);
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue, true);
    }

    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType == PlayerCardType.Attack)
        {
            ConsumeSelf(taker);
        }
    }
}
