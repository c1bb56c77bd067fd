/// <summary>
/// Debuff that lowers a player's attack damage on attach by passing the negated enhanceValue to
/// EnhanceAttackDamage, and on removal passes the same negated value with the reverse flag. It is
/// created with one round, and this class overrides no hook that calls ConsumeSelf, so something
/// such as ClearDebuff has to remove it.
/// </summary>
public class DamageDebuffInBattleBuff : Buff
{
    private int enhanceValue;

    public DamageDebuffInBattleBuff(int enhanceValue) : base(BuffType.DamageDebuff, 1, BuffEffectType.Properties,
        BuffEnhanceType.Debuff)
    {
        this.enhanceValue = enhanceValue;
    }

    public override Buff CloneSelf()
    {
        return new DamageDebuffInBattleBuff(enhanceValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(-enhanceValue);
    }

    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).EnhanceAttackDamage(-enhanceValue, true);
    }
}
