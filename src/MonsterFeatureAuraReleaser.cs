/*
 * Gives each surrounding monster an aura bonus and takes it back. Attaching runs AddAura, and so
 * does each later entry of a new monster onto the battleground. AddAura gives each neighbour that
 * lacks one a MonsterFeatureAuraReceiver stamped with this monster's instance id. Removal,
 * including death through the base OnDead, finds the receiver with that id on each neighbour and
 * removes it, and the receiver's OnRemove then undoes the bonus.
 */
using System.Collections.Generic;

public class MonsterFeatureAuraReleaser : MonsterFeature
{
	public readonly MonsterFeatureAttribute auraAttribute;
	public readonly int enhanceValue;
	public MonsterFeatureAuraReleaser(int enhanceValue, MonsterFeatureAttribute auraAttribute) : base(MonsterFeatureType.Aura, MonsterFeatureFireStage.Passive)
	{
		this.auraAttribute = auraAttribute;
		this.enhanceValue = enhanceValue;
	}

	/// <summary>
	/// Array form used by the factory: args[0] is the enhance value and args[1] the attribute as an
	/// int; fewer than two elements throws IndexOutOfRangeException.
	/// </summary>
	public MonsterFeatureAuraReleaser(int[] args) : this(args[0], (MonsterFeatureAttribute)args[1])
	{

	}

	public override void OnAttach(MonsterFeatureTaker taker)
	{
		AddAura(taker);

		// The init event fires once, on attach; later entrants get the aura through AddAura alone,
		// with no event.
		FeatureEffectEvent data = new FeatureEffectEvent(taker.GetMonsterCardInstanceId(), this.type, 1.2f);
		Singleton<QEventSingleton>.Instance.RunEvent(EventName.MonsterFeatureInit, null, data);
	}

	public override void OnRemove(MonsterFeatureTaker taker)
	{
		List<MonsterFeatureTaker> surroundMonsterCards = taker.GetSurroundMonsterCards();
		int monsterInstanceId = taker.GetMonsterCardInstanceId();
		foreach (var monster in surroundMonsterCards)
		{
			List<MonsterFeature> allFeatures = monster.GetAllFeatures();
			// Only the first receiver with this releaser's id is removed from each neighbour;
			// AddAura's check adds at most one per releaser.
			MonsterFeatureAuraReceiver foundTargetFeature = null;
			foreach (MonsterFeature f in allFeatures)
			{
				if (f.type == MonsterFeatureType.AuraReceiver)
				{
					// Relies on the AuraReceiver type tag being used only by
					// MonsterFeatureAuraReceiver; any other class with that tag would make
					// receiver null here.
					var receiver = f as MonsterFeatureAuraReceiver;
					if (receiver.releaserId == monsterInstanceId)
					{
						foundTargetFeature = receiver;
						break;
					}
				}
			}
			if (foundTargetFeature != null)
			{
				monster.RemoveFeature(foundTargetFeature);
			}
		}
	}

	public override void OnNewMonserEnterBattleground(MonsterFeatureTaker taker)
	{
		AddAura(taker);
	}

	void AddAura(MonsterFeatureTaker taker)
	{
		List<MonsterFeatureTaker> surroundMonsterCards = taker.GetSurroundMonsterCards();
		int monsterInstanceId = taker.GetMonsterCardInstanceId();
		foreach (var monster in surroundMonsterCards)
		{
			List<MonsterFeature> allFeatures = monster.GetAllFeatures();
			bool hasAttachThisAura = false;
			foreach (MonsterFeature f in allFeatures)
			{
				if (f.type == MonsterFeatureType.AuraReceiver)
				{
					var receiver = f as MonsterFeatureAuraReceiver;
					if (receiver.releaserId == monsterInstanceId)
					{
						hasAttachThisAura = true;
						break;
					}
				}
			}
			// The id check stops repeated AddAura calls, one for each new monster that enters,
			// from stacking a second bonus on a neighbour that already has this aura.
			if (!hasAttachThisAura)
			{
				MonsterFeatureAuraReceiver auraReceiver = new MonsterFeatureAuraReceiver(enhanceValue, auraAttribute, monsterInstanceId);
				monster.AddFeatures(new List<MonsterFeature>() { auraReceiver });
			}
		}
	}
}
