/// <summary>
/// Enhance buff that raises a player's crippling blows by a fixed amount on attach and takes the
/// same amount back on removal, both through EnhanceCripplingBlows with the reverse flag. It calls
/// ConsumeSelf after each attack card the player uses, so its lastRounds counts attack cards rather
/// than rounds. It casts the taker to PlayerBuffTaker and uses the result directly.
/// </summary>
public class CripplingBlowsUpBuff : Buff
{    
    int cripplingBlowsEnhanceValue;
    bool takeEffected;

    public CripplingBlowsUpBuff(int lastRound, int cripplingBlowsEnhanceValue) : base(BuffType.CripplingBlowsUp, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.cripplingBlowsEnhanceValue = cripplingBlowsEnhanceValue;
    }

    public override Buff CloneSelf()
    {
        return new CripplingBlowsUpBuff(Properties.lastRounds,cripplingBlowsEnhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue,false);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceCripplingBlows(cripplingBlowsEnhanceValue,true);
    }

    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType==PlayerCardType.Attack)
        {
            ConsumeSelf(taker);
        }
    }
}
