/*
 * Holds a main map as a list of battle property entries.
 */
using System.Collections.Generic;

public struct MainMap
{
    public List<BattleProperties> battles;
}
