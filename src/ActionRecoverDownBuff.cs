/// <summary>
/// Property buff that calls SetStateToActionRecoverDown on a PlayerBuffTaker when attached, and
/// calls it again with true when removed. It loses one round at each round settling, and OnRemove
/// runs when the count reaches zero. The taker must be a PlayerBuffTaker, or the cast throws.
/// </summary>
public class ActionRecoverDownBuff : Buff
{
    private int actionRecoverDecrease;
    public ActionRecoverDownBuff(int lastRound, int actionRecoverDecrease)
        : base(BuffType.ActionRecoverDown, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.actionRecoverDecrease = actionRecoverDecrease;
    }

    public override Buff CloneSelf()
    {
        // The clone carries the remaining rounds at the time of cloning, not the count it was
        // created with.
        return new ActionRecoverDownBuff(Properties.lastRounds, actionRecoverDecrease);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).SetStateToActionRecoverDown(actionRecoverDecrease);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).SetStateToActionRecoverDown(actionRecoverDecrease, true);
    }

    public override void OnRoundSettling(BuffTaker taker)
    {
        ConsumeSelf(taker);
    }
}
