/*
 * Position helpers that treat MonsterPosition as an integer: stepping forward with wraparound,
 * listing Pos1 to Pos6 in order, and picking the largest or smallest value in a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class  MonsterPositonUtil{

    public static MonsterPosition NextPosition(MonsterPosition current){
        // Any value that rises above 6 wraps to 0, so position 6 steps to 0, and so does a cast
        // value of 7 or more.
        int nextPositionIndex = (int)current + 1;
        if(nextPositionIndex > 6){
            nextPositionIndex = 0;
        }
        return (MonsterPosition)nextPositionIndex;
    }

    public static List<MonsterPosition> GetAllPositons(){
        List<MonsterPosition> result = new List<MonsterPosition>();
        result.Add(MonsterPosition.Pos1);
        result.Add(MonsterPosition.Pos2);
        result.Add(MonsterPosition.Pos3);
        result.Add(MonsterPosition.Pos4);
        result.Add(MonsterPosition.Pos5);
        result.Add(MonsterPosition.Pos6);
        return result;
    }

    /// <summary>
    /// The scan starts at 0, so an empty list returns position 0.
    /// </summary>
    public static MonsterPosition GetLastPosition(List<MonsterPosition> positions){
        int lastPostion = 0;
        foreach (MonsterPosition position in positions)
        {
            lastPostion = Mathf.Max(lastPostion, (int)position);
        }
        return (MonsterPosition)lastPostion;
    }

    public static MonsterPosition GetFirstPosition(List<MonsterPosition> positions){
        // Starts at 6, so an empty list returns position 6.
        int firstPositin = 6;
        foreach (MonsterPosition position in positions)
        {
            firstPositin = Mathf.Min(firstPositin, (int)position);
        }
        return (MonsterPosition)firstPositin;
    }
}
