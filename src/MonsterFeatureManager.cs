/*
 * Holds one monster's features and relays battle hooks to them. AddFeature and RemoveFeature keep
 * the list and the OnAttach and OnRemove calls in step. Every broadcast loops over a copy from
 * GetAll, because a handler may add or remove features during the loop, and changing a List<T>
 * inside foreach throws.
 */
using System.Collections.Generic;
using UnityEngine;
public class MonsterFeatureManager
{
	public List<MonsterFeature> features;
	public MonsterFeatureTaker featureTaker;
	public MonsterFeatureManager(MonsterFeatureTaker featureTaker)
	{
		features = new List<MonsterFeature>();
		this.featureTaker = featureTaker;
	}
	public void AddFeature(MonsterFeature feature)
	{
		features.Add(feature);
		// The feature is in the list before OnAttach runs, so hooks called from OnAttach already
		// see it.
		feature.OnAttach(featureTaker);
	}
	public void AddFeatures(List<MonsterFeature> features)
	{
		if (features == null || features.Count == 0)
		{
			return;
		}
		foreach (var feature in features)
		{
			AddFeature(feature);
		}
	}
	public List<MonsterFeature> GetAll()
	{
		return new List<MonsterFeature>(features);
	}
	public void RemoveFeature(MonsterFeature feature)
	{
		// The Contains guard turns a repeated remove into a no-op, so OnRemove runs only once.
		if (features.Contains(feature))
		{
			features.Remove(feature);
			feature.OnRemove(featureTaker);
		}
	}
	public float FeatureEffect()
	{
		float featureActionDuration = 0;
		var allFeatures = GetAll();
		foreach (var feature in allFeatures)
		{
			// Features that already acted this round are skipped until OnRoundSettling clears the
			// flag; a feature whose FeatureEffect does not set the flag, such as Rush, runs on
			// every call.
			if (feature.FeatureHasEffectInThisRound)
			{
				continue;
			}

			float value = feature.FeatureEffect(featureTaker);
			// A negative value ends the pass at once: later features in the list do not run on
			// this call, and the caller gets the negative value instead of a duration.
			if (value < 0)
			{
				return value;
			}
			// Otherwise the longest duration wins: durations 0, 1.5 and 0.8 return 1.5.
			featureActionDuration = Mathf.Max(featureActionDuration, value);
		}
		return featureActionDuration;
	}
	public void OnLifeReduce()
	{
		var allFeatures = GetAll();
		foreach (var feature in allFeatures)
		{
			feature.OnLifeReduce(featureTaker);
		}
	}
	public void OnDistanceChange(int preDistance, int currentDisatnce)
	{
		var allFeatures = GetAll();
		foreach (var feature in allFeatures)
		{
			feature.OnDistanceChange(featureTaker, preDistance, currentDisatnce);
		}
	}
	public void OnDead()
	{
		var allFeatures = GetAll();
		foreach (var feature in allFeatures)
		{
			feature.OnDead(featureTaker);
		}
	}
	public void OnDamageToPlayer(int attack)
	{
		var allFeatures = GetAll();
		foreach (var feature in allFeatures)
		{
			feature.OnDamageToPlayer(featureTaker, attack);
		}
	}
	public void OnNewMonserEnterBattleground()
	{
		var allFeatures = GetAll();
		foreach (var feature in allFeatures)
		{
			feature.OnNewMonserEnterBattleground(featureTaker);
		}
	}
	public void OnRoundSettling()
	{
		var allFeatures = GetAll();
		foreach (var feature in allFeatures)
		{
			feature.OnRoundSettling(featureTaker);
		}
	}
}
