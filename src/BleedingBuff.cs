/// <summary>
/// Debuff that takes damage straight off the taker's life at each round settling and then uses up
/// one round. Attaching and removing add no effect of their own.
/// </summary>
public class BleedingBuff : Buff
{
    int damage;

    public BleedingBuff(int lastRound, int damage = 1) : base(BuffType.Bleeding, lastRound, BuffEffectType.Properties, BuffEnhanceType.Debuff)
    {
        this.damage = damage;
    }

    public override Buff CloneSelf()
    {
        return new BleedingBuff(_properties.lastRounds, damage);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
    }

    protected override void OnRemove(BuffTaker taker)
    {
    }

    public override void OnRoundSettling(BuffTaker taker)
    {
        // Damage is dealt before the round is consumed, so a one-round bleed still hits once
        // before OnRemove runs.
        taker.ReduceLifeDirectly(damage);
        ConsumeSelf(taker);
    }
}
