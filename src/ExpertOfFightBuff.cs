/// <summary>
/// 增伤、疑惑轮数
/// </summary>
public class ExpertOfFightBuff : Buff
{
    private int damageEnhanceValue;
    /// <summary>
    /// Extra rounds of doubt that the player's attack cards apply while this buff is present.
    /// </summary>
    private int doubtRounds;

    /// <summary>
    /// Always created with a lastRounds of 1, and CloneSelf rebuilds it from these two values only.
    /// </summary>
    public ExpertOfFightBuff(int damageEnhanceValue, int doubtRounds) : base(BuffType.ExpertOfFight, 1,
        BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.damageEnhanceValue = damageEnhanceValue;
        this.doubtRounds = doubtRounds;
    }

    public override Buff CloneSelf()
    {
        return new ExpertOfFightBuff(damageEnhanceValue, doubtRounds);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue);
        (taker as PlayerBuffTaker).IncreaseAttackCardDoubtRounds(doubtRounds);
    }

    /// <summary>
    /// Both changes are reversed with the same values used on attach.
    /// </summary>
    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue, true);
        (taker as PlayerBuffTaker).IncreaseAttackCardDoubtRounds(doubtRounds, true);
    }

    /// <summary>
    /// Only attack cards spend it; other card types leave it in place.
    /// </summary>
    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType == PlayerCardType.Attack )
        {
            ConsumeSelf(taker);
        }
    }
}
