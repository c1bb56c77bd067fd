/*
 * Serializable per-career records: CareerDeck holds one int per card group, equipment and goods
 * slot, and CareerGameProgress holds path, battle, ownership and play-state data for one career.
 */
using System.Collections.Generic;

[System.Serializable]
public struct CareerDeck
{
    public int careerId;

    public int baseGroup;
    public int giftGroup;
    public int primaryHandGroup;
    public int secondaryHandGroup;

    public int decoration;
    public int armor;
    public int goods;
}

[System.Serializable]
public struct CareerGameProgress
{
    public int careerId;


    public List<int> pathID;
    /// <summary>
    /// A single battle selector, while passBattles holds a list of them.
    /// </summary>
    public BattleSelector completeBattle;
    public List<BattleSelector> passBattles;

    public List<int> ownedCardGroups;
    public List<int> ownedEquipments;

    public List<int> ownedAttributeRewards;

    public BattlePlayData battlePlayData;
}
