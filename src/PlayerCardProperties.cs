using UnityEngine;

/// <summary>
/// 词条属性
/// </summary>
public struct PlayerCardProperties
{
    //词条id
    public int id;
    //消耗行动力、隐秘值、残忍值
    public PlayerCardConsume consume;
    //词条类型
    public PlayerCardType type;
    //此词条可以在什么阶段使用
    public PlayerCardPlayStage playStage;
    //断开连锁的类型
    public BreakChainType breakChainType;
    //词条的效果可以作用的目标
    public PlayerCardTargetType targetType;
    //可作用对象的数量
    public PlayerCardTargetCount targetCount;
    //攻击力
    public int attack;
    //致残
    public int cripplingBlows;
    //抽牌
    public int drawCards;
    //防御力
    public int defence;
    //闪避距离
    public int distanceIncrease;
    //伤害增幅
    public int damageEnhanceValue;
    //伤害增幅次数
    public int damageEnhanceCount;
    //眩晕回合
    public int giddyRounds;
    //迷惑回合
    public int doubtRounds;
    //减速回合
    public int slowRounds;
    //攻击力BUFF描述
    public string attackBuffDefine;
    //攻击力BUFF回合
    public int attackBuffRounds;
    //行动力回复
    public int actionRecover;
    //隐秘值回复
    public int hiddenRecover;
    //残忍值回复
    public int atrocityRecover;
    //弱点增幅
    public int damageEnhanceOnWeakness;
    //防御状态增幅
    public int damageEnhanceOnOnDefence;
    //残忍值增幅
    public int damageEnhancePerAtrocity;
    //攻击范围类型
    public PlayerCardHitRangeType hitRangeType;
    //卡牌上的图片名字
    public string imageName;
    //攻击类词条特殊性
    public PlayerCardOwnAttackType ownAttackType;
    //卡牌本身的描述
    public string name;
    //卡牌描述
    public string description;
    //卡牌被转换为究极一击，连击的描述
    public string doubleHitDescription;
    //卡牌被转换为致命一击的描述
    public string lethalDescription;
    //回复生命力
    public int lifeRecoverByLethal;
    //追加抽牌
    public int drawCardsByLethal;
    //追加残忍值
    public int atrocityRecoverByLethal;

    //装备词条的卡牌描述
    public string equipmentDescription;
    //装备词条被转换为连击的描述
    public string equipmentDoubleHitDescription;
    //装备词条被转换为致命一击的描述
    public string equipmentLethalDescription;
}
