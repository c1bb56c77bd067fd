/// <summary>
/// 降低攻击牌行动力消耗
/// </summary>
public class PreparationBuff : Buff
{    
    /// <summary>
    /// Cut to the action cost of attack cards, applied on attach through
    /// DecreaseAttackCardUseActionConsume and given back on removal with the reverse flag.
    /// </summary>
    private int decreaseValue;
    public PreparationBuff(int lastRound, int decreaseValue) : base(BuffType.Preparation, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.decreaseValue = decreaseValue;
    }

    public override Buff CloneSelf()
    {
        return new PreparationBuff(Properties.lastRounds,decreaseValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).DecreaseAttackCardUseActionConsume(decreaseValue);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).DecreaseAttackCardUseActionConsume(decreaseValue,true);

    }

    /// <summary>
    /// Each attack card the player uses spends it, so the lower cost lasts for a number of attack
    /// cards set by lastRounds.
    /// </summary>
    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType==PlayerCardType.Attack)
        {
            ConsumeSelf(taker);
        }
    }
}
