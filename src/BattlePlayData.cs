/*
 * Serializable record of one battle's counts: cards used, monsters defeated and total damage
 * inflicted.
 */
using System;

[Serializable]
public struct BattlePlayData
{
    public int cardUsedCount;
    public int monsterDefeatCount;
    public int damageInflictTotal;

    public BattlePlayData(int cardUsedCount, int monsterDefeatCount, int damageInflictTotal){
        this.cardUsedCount = cardUsedCount;
        this.monsterDefeatCount = monsterDefeatCount;
        this.damageInflictTotal = damageInflictTotal;
    }
}
