/// <summary>
/// Plain data for a monster's special attack, covering its damage, whether it replaces or adds to
/// attacks, and effects on the player.
/// </summary>
public class MonsterSpecialAttackPayload {
    public int monsterCardInstanceId;//对其他怪物特殊攻击使用的实例id
    public bool disablePlayerDefence;//使玩家防御无效
    public int attack;//特殊攻击伤害
    public bool replaceMonsterAttack;//是否是替换其他怪物的伤害，否则追加伤害
    public bool willDiscardHandcard;
    public bool willMakeSelfDead;
    public Buff attackBuff;//攻击后给玩家施加的buff
}
