/// <summary>
/// Player side of BuffTaker, declaring the stat changes that player buffs make. Each adjuster takes
/// a value and a reverse flag. Buffs call it with reverse false on attach and pass the same value
/// with reverse true on removal. Implementations are called in both directions for damage,
/// crippling blows, action recovery and card action cost.
/// </summary>
public abstract class PlayerBuffTaker : BuffTaker
{
    //增幅攻击力
    public abstract void EnhanceAttackDamage(int enhanceValue, bool reverse = false);

    //增幅暴击值
    public abstract void EnhanceCripplingBlows(int enhanceValue, bool reverse = false);

    public abstract void SetStateToActionRecoverDown(int actionRecoverDecrease, bool reverse = false);
    public abstract void SetStateToActionRecoverUp(int actionRecoverIncrease, bool reverse = false);
    public abstract void DecreaseCardUseActionConsume(int decreaseValue, bool reverse = false);
    public abstract void DecreaseAttackCardUseActionConsume(int decreaseValue, bool reverse = false);
    public abstract void DecreaseDefenceCardUseActionConsume(int decreaseValue, bool reverse = false);

    /// <summary>
    /// 目标处于疑惑状态时增伤
    /// </summary>
    public abstract void EnhanceAttackDamageOnTargetInDoubt(int enhanceValue, bool reverse = false);

    /// <summary>
    /// 增加攻击牌给予疑惑效果的回合数
    /// </summary>
    public abstract void IncreaseAttackCardDoubtRounds(int increaseValue, bool reverse = false);

    public abstract void Revive();

    /// <summary>
    /// 对所有敌方目标施加buff
    /// </summary>
    /// <param name="buff"></param>
    public abstract void AddBuffToAllMonsters(Buff buff);
}
