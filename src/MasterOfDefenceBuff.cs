/// <summary>
/// 防守大师，降低防守卡牌的行动力消耗
/// </summary>
internal class MasterOfDefenceBuff:Buff
{
    /// <summary>
    /// Cut to the action cost of defence cards, applied on attach and reversed on removal through
    /// DecreaseDefenceCardUseActionConsume.
    /// </summary>
    private int decreaseValue;

    public MasterOfDefenceBuff(int lastRound, int decreaseValue) : base(BuffType.MasterOfDefence, lastRound, BuffEffectType.Properties, BuffEnhanceType.Enhance)
    {
        this.decreaseValue = decreaseValue;
    }
    
    public override Buff CloneSelf()
    {
        return new MasterOfDefenceBuff(Properties.lastRounds,decreaseValue);
    }

    public override void OnBuffAttached(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).DecreaseDefenceCardUseActionConsume(decreaseValue);
    }
    protected override void OnRemove(BuffTaker taker)
    {
        (taker as PlayerBuffTaker).DecreaseDefenceCardUseActionConsume(decreaseValue,true);
    }

    /// <summary>
    /// Defence, Dodge and DamageTransfer cards each spend it, so lastRounds counts any of those
    /// three card types. Attack cards do not spend it.
    /// </summary>
    public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
    {
        if (cardType==PlayerCardType.Defence|| cardType==PlayerCardType.Dodge || cardType==PlayerCardType.DamageTransfer)
        {
            ConsumeSelf(taker);
        }
    }
}
