/// <summary>
/// Property buff that calls SetStateToActionRecoverUp on a PlayerBuffTaker when attached, and calls
/// it again with true when removed. Unlike the down variant, it loses a round in
/// AfterNewRoundStart, after the new round has begun, not during settling.
/// </summary>
public class ActionRecoverUpBuff : Buff
{
    private int actionRecoverIncrease;
    public ActionRecoverUpBuff(int lastRound, int actionRecoverIncrease)
        : base(BuffType.ActionRecoverUp, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.actionRecoverIncrease = actionRecoverIncrease;
    }

    public override Buff CloneSelf()
    {
        // The clone carries the remaining rounds at the time of cloning, not the count it was
        // created with.
        return new ActionRecoverUpBuff(Properties.lastRounds, actionRecoverIncrease);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).SetStateToActionRecoverUp(actionRecoverIncrease);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        ((PlayerBuffTaker)taker).SetStateToActionRecoverUp(actionRecoverIncrease, true);
    }

    public override void AfterNewRoundStart(BuffTaker taker)
    {
        ConsumeSelf(taker);
    }
}
