/// <summary>
/// Monster side of BuffTaker. Limit buffs cast the taker to this type to set or reverse the giddy
/// and doubt states and to tag events with the monster card's instance id.
/// </summary>
public abstract class MonsterBuffTaker:BuffTaker
{
    public abstract int GetMonsterCardInstanceId();
    //眩晕目标
    public abstract void SetStateToGiddy(bool reverse = false);

    //疑惑目标
    public abstract void SetStateToDoubt(bool reverse = false);
    //衰弱敌人
    public abstract void SetStateToWeakness(int attackDecreaseValue,bool reverse=false);
}
