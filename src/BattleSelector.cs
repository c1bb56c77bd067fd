/*
 * Names one sub-battle by battle id and index within it.
 */
using System;

[Serializable]
public struct BattleSelector
{
    public string battleId;
    public int subBattleIndex;
}
