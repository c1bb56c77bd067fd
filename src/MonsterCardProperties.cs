using UnityEngine;

/// <summary>
/// 怪兽卡牌属性
/// </summary>
public struct MonsterCardProperties
{
    //怪兽id
    public int id;

    //怪兽名字
    public string name;

    //生命力
    public int life;

    //防御力
    public int defence;

    //回复生命力
    public int lifeRecover;

    //反伤
    public int thorns;

    //致命弱点
    public int cripplingBlows;

    //攻击力
    public int attack;

    //攻击力buff
    public BuffProperties attackBuff;

    //二段攻击
    public int doubleHits;

    //闪避
    public int dodge;

    //攻击范围类型
    public MonsterCardHitRangeType hitRange;

    //距离
    public int distance;

    //减速回合数
    public int slowRounds;

    //标记是否是boss卡
    public bool isBoss;

    //卡牌上的图片名字
    public string imageName;

    //父背景颜色类型
    public MonsterCardParentImageType parentImageType;

    //怪兽免疫类型
    public MonserImmuneType immuneType;

    //词条类型
    public string monsterFeatureDefine;

    //词条描述对话框的大小
    public MonsterFeatureMessageDialogSize monsterFeatureMessageDialogSize;

    //词条的卡牌描述
    public string monsterFeatureDescription;
}
