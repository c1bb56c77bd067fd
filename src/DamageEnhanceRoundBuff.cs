/// <summary>
/// Round-limited counterpart of DamageEnhanceAttackBuff, with the same DamageEnhance type and the
/// same attack damage change on attach and removal. It calls ConsumeSelf at each round settlement
/// instead of after attack cards, so its lastRounds counts rounds.
/// </summary>
public class DamageEnhanceRoundBuff : Buff
{
    int enhanceValue;

    public DamageEnhanceRoundBuff(int lastRound, int enhanceValue) : base(BuffType.DamageEnhance, lastRound,
        BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.enhanceValue = enhanceValue;
    }

    public override Buff CloneSelf()
    {
        return new DamageEnhanceRoundBuff(Properties.lastRounds, enhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(enhanceValue);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(enhanceValue, true);
    }

    public override void OnRoundSettling(BuffTaker taker)
    {
        ConsumeSelf(taker);
    }
}
