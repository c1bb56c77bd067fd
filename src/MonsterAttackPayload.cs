/// <summary>
/// Plain data holders for a monster's attack on the player and for the monster's response when a
/// player card hits it.
/// </summary>
public class MonsterAttackPayload {
    public float animDuration = 0;//动画时间
    public int damageInflict;//给玩家使用的最终伤害
    public int attack;//使用攻击技能的
    public int cripplingBlows;
    public bool willDiscardHandcard;
    public bool willMakeSelfDead;
    public Buff attackBuff;//攻击后给玩家施加的buff
}
public class MonsterBeAttackPayload {
    public float animDuratin;
    public int thorns;//荆棘值，被玩家卡牌攻击后对玩家产生的伤害
}
