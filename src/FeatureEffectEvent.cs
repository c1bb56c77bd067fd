/*
 * Event data announcing that a monster card's feature fires. It carries the card's instance id, a
 * display label for the feature and how long that label is shown. The label is resolved from the
 * feature type once, in the constructor, through the switch in GetFeatureChineseNameByType. When
 * the caller omits animTime it defaults to 1.2.
 */
using System;
public class FeatureEffectEvent : EventArgs {
    public readonly int monsterCardInstanceId;
    public readonly string featureName;
    public readonly float animTime;

    //怪物卡实例号，特性显示时间
    public FeatureEffectEvent(int monsterCardInstanceId, MonsterFeatureType type, float animTime = 1.2f)
    {
        this.monsterCardInstanceId = monsterCardInstanceId;
        // The label is fixed here from the type, so featureName is null for any feature type the
        // switch below does not list.
        featureName = GetFeatureChineseNameByType(type);
        this.animTime = animTime;
    }
    /// <summary>
    /// Maps seventeen feature types to Chinese display labels with a switch that has no default
    /// branch, so a value it does not list leaves name null. It reads no instance state, which is
    /// why the constructor can call it before the other fields are set.
    /// </summary>
    public string GetFeatureChineseNameByType(MonsterFeatureType type)
    {
        string name=null;
        switch (type)
        {
            case MonsterFeatureType.Aura:
                name = "光环";
                break;
            case MonsterFeatureType.AuraReceiver:
                name = "光环接受者";
                break;
            case MonsterFeatureType.Rage:
                name = "愤怒";
                break;
            case MonsterFeatureType.DeathCallUp:
                name = "死亡召唤";
                break;
            case MonsterFeatureType.CallUp:
                name = "召唤";
                break;
            case MonsterFeatureType.DistanceDefence:
                name = "远程防御";
                break;
            case MonsterFeatureType.Explosive:
                name = "自爆";
                break;
            case MonsterFeatureType.ForceAttack:
                name = "强攻";
                break;
            case MonsterFeatureType.Healing:
                name = "治疗";
                break;
            case MonsterFeatureType.LifeSteal:
                name = "生命偷取";
                break;
            case MonsterFeatureType.Rush:
                name = "冲锋";
                break;
            case MonsterFeatureType.SpecialAttack:
                name = "特殊攻击";
                break;
            case MonsterFeatureType.Transfer:
                name = "转化";
                break;
            case MonsterFeatureType.Transform:
                name = "变身";
                break;
            case MonsterFeatureType.IgnoreLimit:
                name = "免疫控制";
                break;
            case MonsterFeatureType.IgnoreLimitGiddy:
                name = "免疫眩晕";
                break;
            case MonsterFeatureType.IgnoreLimitDoubting:
                name = "免疫疑惑";
                break;
        }
        return name;
    }


}
