/*
 * Abstract base for monsters that carry features. It owns one MonsterFeatureManager built with
 * itself, and it forwards adding, removing and listing features to that manager. Subclasses supply
 * the battle queries (distance, position, life, neighbours, other monsters) and the actions
 * (attribute enhance, set distance, self death) that features call on their taker.
 */
using System.Collections.Generic;

/// <summary>
/// 接收全部Feature的类
/// </summary>
public abstract class MonsterFeatureTaker : MonsterBuffTaker {

    /// <summary>
    /// Because it is readonly, each taker keeps the same manager for its whole lifetime.
    /// </summary>
    public readonly MonsterFeatureManager featureManager;

    public MonsterFeatureTaker() {
        featureManager = new MonsterFeatureManager(this);
    }

    public abstract int GetMonsterDistance();

    public abstract MonsterPosition GetMonsterPosition();

    public abstract int GetCurrentLife();

    public List<MonsterFeature> GetAllFeatures() {
        return featureManager.GetAll();
    }

    public abstract List<MonsterFeatureTaker> GetAllMonsters();

    public abstract MonsterFeatureTaker RandomGetHurtMonsterInBattleground();

    public abstract List<MonsterFeatureTaker> GetSurroundMonsterCards();

    public abstract bool HasMonsterInBattleground(int monsterCardId);

    public abstract void ApplyAttributeEnhance(MonsterFeatureAttribute attribute, int enhanceValue, bool reverse = false);

    public void AddFeatures(List<MonsterFeature> features) {
        featureManager.AddFeatures(features);
    }

    public void RemoveFeature(MonsterFeature feature) {
        featureManager.RemoveFeature(feature);
    }

    public abstract void SetDistance(int distance);

    public abstract void MakeSelfDead();

}
