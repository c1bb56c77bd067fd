/// <summary>
/// Enhance buff that adds enhanceValue to a player's attack damage on attach and reverses it on
/// removal. Its lastRounds is spent per attack card, since AfterPlayerUseCard calls ConsumeSelf
/// only for PlayerCardType.Attack. It shares BuffType.DamageEnhance with DamageEnhanceRoundBuff, so
/// the two merge in AddBuff when their source matches.
/// </summary>
public class DamageEnhanceAttackBuff : Buff
{
    int enhanceValue;

    public DamageEnhanceAttackBuff(int lastRound, int enhanceValue) : base(BuffType.DamageEnhance, lastRound,
        BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.enhanceValue = enhanceValue;
    }

    public override Buff CloneSelf()
    {
        return new DamageEnhanceAttackBuff(Properties.lastRounds, enhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(enhanceValue);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(enhanceValue, true);
    }

    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType==PlayerCardType.Attack)
        {
            ConsumeSelf(taker);
        }
    }
}
