/// <summary>
/// 战斗大师，战斗卡牌的伤害和暴击提升
/// </summary>
public class MasterOfFightBuff : Buff
{

    /// <summary>
    /// Added to attack damage on attach and taken back through the reverse flag on removal.
    /// </summary>
    private int damageEnhanceValue;
    /// <summary>
    /// Crippling blows are handled the same way, and both values carry into the clone.
    /// </summary>
    private int cripplingBlowsEnhanceValue;
    public MasterOfFightBuff(int lastRound, int damageEnhanceValue, int cripplingBlowsEnhanceValue) : base(BuffType.MasterOfFight, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.damageEnhanceValue = damageEnhanceValue;
        this.cripplingBlowsEnhanceValue = cripplingBlowsEnhanceValue;
    }

    public override Buff CloneSelf()
    {
        return new MasterOfFightBuff(Properties.lastRounds,damageEnhanceValue,cripplingBlowsEnhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue);
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue);
    }

    /// <summary>
    /// Both reversals use the same values as on attach.
    /// </summary>
    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(damageEnhanceValue,true);
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue,true);

    }

    /// <summary>
    /// Only attack cards spend it; defence and other card types leave the bonus in place.
    /// </summary>
    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType==PlayerCardType.Attack)
        {
            ConsumeSelf(taker);
        }
    }
}
