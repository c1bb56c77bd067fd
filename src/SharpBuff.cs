/// <summary>
/// Player buff lasting one card use. Attaching calls DecreaseCardUseActionConsume with
/// decreaseValue, removal calls it with true, and the next card the player uses consumes the buff.
/// Every hook casts the taker to PlayerBuffTaker.
/// </summary>
class SharpBuff : Buff
{
	int decreaseValue;
	public SharpBuff(int decreaseValue) : base(BuffType.Sharp, 1, BuffEffectType.Properties, BuffEnhanceType.Enhance)
	{
		this.decreaseValue = decreaseValue;
	}

	public override Buff CloneSelf()
	{
		return new SharpBuff(decreaseValue);
	}
	public override void OnBuffAttached(BuffTaker taker)
	{
		((PlayerBuffTaker)taker).DecreaseCardUseActionConsume(decreaseValue, false);
	}
	protected override void OnRemove(BuffTaker taker)
	{
		((PlayerBuffTaker)taker).DecreaseCardUseActionConsume(decreaseValue, true);
	}
	public override void AfterPlayerUseCard(BuffTaker taker, PlayerCardType cardType)
	{
		ConsumeSelf(taker);
	}
}
