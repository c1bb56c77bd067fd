/*
 * Builds Equipment objects from ids through the game assets accessor and records whether each one
 * has been used. Its use-check result type pairs a ResultType with an optional message and
 * compares only the ResultType, in the same way card use checks do.
 */
using System.Collections.Generic;
using UnityEngine;

public class Equipment
{
    public EquipmentProperties DefaultProperties { get; private set; }
    public EquipmentProperties Properties { get; private set; }
    public EquipmentState State { get; private set; }

    public Equipment()
    {
    }

    /// <summary>
    /// Properties starts out equal to the loaded defaults. Until this runs, both stay at their
    /// default values.
    /// </summary>
    public void InitWithId(int id, GameState.GameAssetsAccessor gameAssetsAccessor)
    {
        var properties = gameAssetsAccessor.Value.GetEquipmentProperties(id);
        this.DefaultProperties = properties;
        this.Properties = this.DefaultProperties;
    }

    /// <summary>
    /// Each id gets its own Equipment, so duplicate ids give separate objects with separate used
    /// state, and an empty id list returns an empty list.
    /// </summary>
    public static List<Equipment> InitGroup(List<int> ids, GameState.GameAssetsAccessor gameAssetsAccessor)
    {
        var list = new List<Equipment>();
        foreach (var id in ids)
        {
            var equipment = new Equipment();
            equipment.InitWithId(id, gameAssetsAccessor);
            list.Add(equipment);
        }

        return list;
    }

    public void SetStateToBeUsed()
    {
        // The state is read into a local, the flag is set, and the local is assigned back. This
        // matters if EquipmentState is a struct, because a struct returned by a property can't be
        // changed in place.
        var currentState = State;
        currentState.hasBeanUsed = true;
        State = currentState;
    }
}   

public readonly struct EquipmentUseCheckResult
{
    public static EquipmentUseCheckResult OK = new(ResultType.OK);
    /// <summary>
    /// Only Error carries a message. Because equality ignores the message, any result with
    /// ResultType.Error still equals this instance.
    /// </summary>
    public static EquipmentUseCheckResult Error = new(ResultType.Error,"发生错误了");
    public static EquipmentUseCheckResult HasBeanUsed = new(ResultType.HasBeanUsed);
    public static EquipmentUseCheckResult NotInStage = new(ResultType.NotInStage);
    public static EquipmentUseCheckResult LackOfAction = new(ResultType.LackOfAction);
    public static EquipmentUseCheckResult LackOfLife = new(ResultType.LackOfLife);
    
    public EquipmentUseCheckResult(ResultType result,string message = null)
    {
        this.result = result;
        this.message = message;
    }

    public readonly ResultType result;
    public readonly string message;

    #region Equals和哈希值

    public static bool operator ==(EquipmentUseCheckResult lhs, EquipmentUseCheckResult rhs)
    {
        return lhs.result == rhs.result;
    }

    public static bool operator !=(EquipmentUseCheckResult lhs, EquipmentUseCheckResult rhs)
    {
        return lhs.result != rhs.result;
    }

    public override bool Equals(object obj){
    if (obj == null ||GetType() != obj.GetType()){
            return false;
        } 
        return ((EquipmentUseCheckResult)obj).result == this.result;
    }

    public override int GetHashCode(){
        return this.result.GetHashCode();
    }

    #endregion

    public enum ResultType
    {
        OK,
        Error,
        HasBeanUsed,
        NotInStage,
        LackOfAction,
        LackOfLife,
    }
}
