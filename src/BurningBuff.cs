/// <summary>
/// Debuff that, at each round settlement, takes its damage (1 by default) from the taker through
/// ReduceLifeDirectly and then calls ConsumeSelf. Attaching and removing it do nothing.
/// </summary>
public class BurningBuff : Buff
{    
    private int damage;

    public BurningBuff(int lastRound,int damage=1) : base(BuffType.Burning, lastRound, BuffEffectType.Properties, BuffEnhanceType.Debuff)
    {
        this.damage = damage;
    }

    public override Buff CloneSelf()
    {
        return new BurningBuff(Properties.lastRounds,damage);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
    }

    protected override void OnRemove(BuffTaker taker)
    {
    }

    public override void OnRoundSettling(BuffTaker taker)
    {

        taker.ReduceLifeDirectly(damage);
        this.ConsumeSelf(taker);
    }

}
