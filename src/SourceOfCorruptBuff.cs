/// <summary>
/// Player buff that catches one death. When life reaches zero it calls Revive, gives every monster
/// a one-round SlowingBuff with this buff's source, and then removes itself, so a later zero-life
/// event is not caught by it.
/// </summary>
public class SourceOfCorruptBuff : Buff
{
	public SourceOfCorruptBuff() : base(BuffType.SourceOfCorrupt, 1, BuffEffectType.Properties, BuffEnhanceType.Enhance)
	{
	}

	public override Buff CloneSelf()
	{
		return new SourceOfCorruptBuff();
	}
	public override void OnBuffAttached(BuffTaker taker)
	{

	}
	protected override void OnRemove(BuffTaker taker)
	{

	}

	public override void OnLifeBecomeZero(BuffTaker taker)
	{
		((PlayerBuffTaker)taker).Revive();
		SlowingBuff slowingBuff = new SlowingBuff(1);
		slowingBuff.SetSource(this.SourceType,this.SourceId);
		((PlayerBuffTaker)taker).AddBuffToAllMonsters(slowingBuff);
		this.RemoveSelf(taker);
	}
}
