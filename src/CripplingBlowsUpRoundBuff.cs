/// <summary>
/// 限时buff，按回合提升暴击
/// </summary>
public class CripplingBlowsUpRoundBuff : Buff
{    
    /// <summary>
    /// Added on attach and taken back on removal through the reverse flag of EnhanceCripplingBlows.
    /// The clone carries this value over.
    /// </summary>
    int cripplingBlowsEnhanceValue;
    bool takeEffected;

    /// <summary>
    /// Uses BuffType.CripplingBlowsUp, the same type as CripplingBlowsUpBuff, so AddBuff extends
    /// whichever of the two is already present from the same source instead of adding this one.
    /// </summary>
    public CripplingBlowsUpRoundBuff(int lastRound, int cripplingBlowsEnhanceValue) : base(BuffType.CripplingBlowsUp, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.cripplingBlowsEnhanceValue = cripplingBlowsEnhanceValue;
    }

    public override Buff CloneSelf()
    {
        return new CripplingBlowsUpRoundBuff(Properties.lastRounds,cripplingBlowsEnhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue,false);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue,true);
    }

    /// <summary>
    /// Counts down once per round settlement rather than once per attack card.
    /// </summary>
    public override void OnRoundSettling(BuffTaker taker)
    {
        ConsumeSelf(taker);
    }
}
