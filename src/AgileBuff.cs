/// <summary>
/// Buff that lowers a PlayerBuffTaker's action cost for attack cards by decreaseValue while
/// attached, and undoes this on removal. A round is used up only when an Attack card is played. For
/// example, with lastRound 2, two attack cards remove it, and other card types leave it untouched.
/// </summary>
class AgileBuff : Buff
{
    int decreaseValue;

    public AgileBuff(int lastRound, int decreaseValue) : base(BuffType.Agile, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.decreaseValue = decreaseValue;
    }

    public override Buff CloneSelf()
    {
        return new AgileBuff(_properties.lastRounds, decreaseValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).DecreaseAttackCardUseActionConsume(decreaseValue);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).DecreaseAttackCardUseActionConsume(decreaseValue, true);
    }

    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType == PlayerCardType.Attack)
        {
            ConsumeSelf(taker);
        }
    }

}
