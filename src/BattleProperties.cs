using System.Collections.Generic;


/// <summary>
/// Define the system flow of each battle node.
/// </summary>
public struct BattleProperties
{
	public string battleId;
	/// <summary>
	/// subBattles is an ordered list. Reordering it changes what a stored position refers to.
	/// </summary>
	public List<SubBattleProperties> subBattles;
	public BattleRewardProperties reward;
}
