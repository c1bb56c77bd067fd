/// <summary>
/// Debuff of type Poison that, at each round settlement, takes its damage (1 by default) from the
/// taker through ReduceLifeDirectly and then calls ConsumeSelf. A present ImmunePoisonBuf stops it
/// from being added.
/// </summary>
public class PoisonBuff : Buff
{    
    private int damage;

    public PoisonBuff(int lastRound,int damage=1) : base(BuffType.Poison, lastRound, BuffEffectType.Properties, BuffEnhanceType.Debuff)
    {
        this.damage = damage;
    }

    public override Buff CloneSelf()
    {
        return new PoisonBuff(Properties.lastRounds,damage);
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
        ConsumeSelf(taker);
    }

}
