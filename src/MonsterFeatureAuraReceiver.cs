/// <summary>
/// Stat bonus that a releaser places on a neighbouring monster. Attaching adds enhanceValue to
/// auraAttribute, and removing makes the same enhance call with its third argument true. releaserId
/// holds the releasing monster's instance id, so the releaser can find its own copy.
/// </summary>
public class MonsterFeatureAuraReceiver : MonsterFeature
{
	public readonly MonsterFeatureAttribute auraAttribute;
	public readonly int enhanceValue;
	public readonly int releaserId;

	public MonsterFeatureAuraReceiver(int enhanceValue, MonsterFeatureAttribute auraAttribute, int releaserId) : base(MonsterFeatureType.AuraReceiver, MonsterFeatureFireStage.Passive)
	{
		this.auraAttribute = auraAttribute;
		this.enhanceValue = enhanceValue;
		this.releaserId = releaserId;
	}

	public override void OnAttach(MonsterFeatureTaker taker)
	{
		taker.ApplyAttributeEnhance(auraAttribute, enhanceValue);
	}

	public override void OnRemove(MonsterFeatureTaker taker)
	{
		taker.ApplyAttributeEnhance(auraAttribute, enhanceValue, true);
	}

}
