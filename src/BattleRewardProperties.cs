/*
 * Holds the reward lists and the life recovery of a battle, with a text form for logging and
 * checks for which kinds of reward are present. A null list counts as empty in every check.
 */
using System.Collections.Generic;

public struct BattleRewardProperties{
    public List<int> cardGroupRewards;
    public List<int> equipmentRewards;
    public List<int> attributeRewards;
    public int lifeRecover;

    public override string ToString()
    {
        // A null list prints as nothing, because InspectList returns null and string concatenation
        // treats null as empty.
        return "卡组: " + InspectUtil.InspectList(cardGroupRewards) 
            + "  装备: " + InspectUtil.InspectList(equipmentRewards)
            + "  属性奖励: " + InspectUtil.InspectList(attributeRewards)
            + "  恢复生命: " + lifeRecover;
    }

    /// <summary>
    /// lifeRecover is not checked, so a reward that only recovers life still counts as empty.
    /// </summary>
    public bool IsEmpty(){
        if(cardGroupRewards != null && cardGroupRewards.Count > 0){
            return false;
        }
        if(equipmentRewards != null && equipmentRewards.Count > 0){
            return false;
        }
        if(attributeRewards != null && attributeRewards.Count > 0){
            return false;
        }
        return true;
    }

    public bool HasCardOrEquipmentRewards(){
        if(cardGroupRewards != null && cardGroupRewards.Count > 0){
            return true;
        }
        if(equipmentRewards != null && equipmentRewards.Count > 0){
            return true;
        }
        return false;
    }

    public bool HasAttributeRewards(){
        if(attributeRewards != null && attributeRewards.Count > 0){
            return true;
        }
        return false;
    }
    
}
