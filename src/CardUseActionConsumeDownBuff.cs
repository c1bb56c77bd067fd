/// <summary>
/// A buff that calls DecreaseCardUseActionConsume with decreaseValue when it is attached, calls it
/// again with reverse when it is removed, and calls ConsumeSelf at each round settlement. It
/// registers as a DamageEnhance properties buff of the Enhance kind. Attach and remove cast the
/// taker to PlayerBuffTaker, so the buff only works on that taker type. CloneSelf copies the
/// remaining rounds and the decrease.
/// </summary>
public class CardUseActionConsumeDownBuff : Buff
{
    private int decreaseValue;
    public CardUseActionConsumeDownBuff(int lastRound, int decreaseValue) : base(BuffType.DamageEnhance, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance){ 
        this.decreaseValue = decreaseValue;
    }

    public override Buff CloneSelf()
    {
       return new CardUseActionConsumeDownBuff(this.Properties.lastRounds, decreaseValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).DecreaseCardUseActionConsume(decreaseValue);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).DecreaseCardUseActionConsume(decreaseValue, reverse: true);
    }

    public override void OnRoundSettling(BuffTaker taker)
    {
        ConsumeSelf(taker);
    }
}
