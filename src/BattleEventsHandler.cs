/*
 * Defines the argument payloads passed with battle events: a player card's attack or defence,
 * player state and battle round changes (each carrying the previous and current value), equipment
 * use, monster call-up, monster transfer, special attacks and the end-of-battle settlement. All
 * fields are readonly and set in the constructors. The two buff lists still start empty and can be
 * filled by whoever receives the args. Only MonsterTransferArgs checks its input, and
 * BattleEndSettleEvent can only be built through its two static factories.
 */
using System;
using UnityEngine;

public class PlayerAttackEventArgs : EventArgs{
    public readonly PlayerCard playerCard;
    public readonly int monsterCardInstanceId;
    
    /// <summary>
    /// The target instance id is optional and is stored as 0 when the caller leaves it out.
    /// </summary>
    public PlayerAttackEventArgs(PlayerCard playerCard,int targerMonsterCardInstanceId = 0){
        this.playerCard = playerCard;
        this.monsterCardInstanceId = targerMonsterCardInstanceId;
    }
}

public class PlayerDefenceEventArgs : EventArgs{
    public readonly PlayerCard playerCard;
    public readonly int monsterCardInstanceId;
    
    public PlayerDefenceEventArgs(PlayerCard playerCard,int targerMonsterCardInstanceId = 0){
        this.playerCard = playerCard;
        this.monsterCardInstanceId = targerMonsterCardInstanceId;
    }
}

public class PlayerStateChangeEventArgs : EventArgs{
    public readonly PlayerState preState;
    public readonly PlayerState currentState;

    public PlayerStateChangeEventArgs(PlayerState preStage,PlayerState currentState){
        this.preState = preStage;
        this.currentState = currentState;
    }
}

public class BattleRoundChangeEventArgs : EventArgs{
    public readonly BattleRound preValue;
    public readonly BattleRound currentValue;

    public BattleRoundChangeEventArgs(BattleRound preValue,BattleRound currentValue){
        this.preValue = preValue;
        this.currentValue = currentValue;
    }
}

public class EquipmentUseEventArgs : EventArgs{
    public readonly int equipmentId;
    public readonly int monsterCardInstanceId;

    public EquipmentUseEventArgs(int equipmentId,int monsterCardInstanceId)
    {
        this.equipmentId = equipmentId;
        this.monsterCardInstanceId = monsterCardInstanceId;
    }
}

public class MonsterCallUpEventArgs : EventArgs{
    public readonly int monsterCardId;
    public readonly int monsterCount;
    public readonly MonsterPosition position;
    /// <summary>
    /// The readonly field fixes only the list reference, so handlers can still add buffs that
    /// should go onto the called-up monsters.
    /// </summary>
    public readonly System.Collections.Generic.List<Buff> buffToMonster;

    public MonsterCallUpEventArgs(int monsterCardId,int monsterCount,MonsterPosition position){

        this.monsterCardId = monsterCardId;
        this.monsterCount = monsterCount;
        this.position = position;

        this.buffToMonster = new System.Collections.Generic.List<Buff>();
    }
}

public class MonsterTransferArgs : EventArgs{
    public readonly int monsterCardIdTransferFrom;
    public readonly int monsterCardInstanceIdTransferFrom;
    public readonly int monsterCardIdTransferTo;
    public readonly System.Collections.Generic.List<Buff> buffToMonster;

    /// <exception cref="ArgumentException"></exception>
    public MonsterTransferArgs(int monsterCardIdTransferFrom, int monsterCardInstanceIdTransferFrom, int monsterCardIdTransferTo){
        // Passing (0, 0) throws because at least one source id must be nonzero.
        if (monsterCardIdTransferFrom == 0 &&  monsterCardInstanceIdTransferFrom == 0){
            throw new ArgumentException("monsterCardIdTransferFrom and monsterCardInstanceIdTransferFrom can't be 0 at same time");
        }

        // Passing (5, 3) throws, while (5, 0) or (0, 7) is accepted, so at most one source id can
        // be positive.
        if (monsterCardIdTransferFrom > 0 &&  monsterCardInstanceIdTransferFrom > 0){
            throw new ArgumentException("monsterCardIdTransferFrom and monsterCardInstanceIdTransferFrom only can have a single positive number");
        }
        this.monsterCardIdTransferFrom = monsterCardIdTransferFrom;
        this.monsterCardInstanceIdTransferFrom = monsterCardInstanceIdTransferFrom;
        this.monsterCardIdTransferTo = monsterCardIdTransferTo;

        this.buffToMonster = new System.Collections.Generic.List<Buff>();
    }
}

public class MonsterSpecialAttackArgs : EventArgs{

    public readonly MonsterSpecialAttackPayload speicalAttackPayload;

    public MonsterSpecialAttackArgs(MonsterSpecialAttackPayload speicalAttackPayload)
    {
        this.speicalAttackPayload = speicalAttackPayload;
    }
}

public class BattleEndSettleEvent : EventArgs
{
    public readonly bool isBattleVistory;
    public readonly BattleRewardProperties battleReward;
    public readonly BattlePlayData battlePlayData;
    public readonly CareerState careerState;

    /// <summary>
    /// The constructor is private, so callers must go through the factories below, which keep the
    /// victory flag consistent with the data supplied.
    /// </summary>
    BattleEndSettleEvent(bool isBattleVistory, BattleRewardProperties battleReward, BattlePlayData battlePlayData, CareerState careerState)
    {
        this.isBattleVistory = isBattleVistory;
        this.battleReward = battleReward;
        this.battlePlayData = battlePlayData;
        this.careerState = careerState;
    }

    /// <summary>
    /// A failure carries only the play data, and the reward and career state are left at their
    /// default values.
    /// </summary>
    public static BattleEndSettleEvent CreateFailureEventArgs(BattlePlayData battlePlayData)
    {
        return new BattleEndSettleEvent(false, default, battlePlayData, default);
    }
    
    /// <summary>
    /// A victory sets the flag to true and carries the reward, play data and career state exactly
    /// as they were passed in.
    /// </summary>
    public static BattleEndSettleEvent CreateVistoryEventArgs(BattleRewardProperties battleReward, BattlePlayData battlePlayData, CareerState careerState)
    {
        return new BattleEndSettleEvent(true, battleReward, battlePlayData, careerState);
    }
}
