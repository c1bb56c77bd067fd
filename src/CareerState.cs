using UnityEngine;

/// <summary>
/// 职业战斗中所处的状态
/// </summary>
[System.Serializable]
public struct CareerState
{
	/// <summary>
	/// 职业id
	/// </summary>
	public int careerId;
	/// <summary>
	/// 职业的生命力
	/// </summary>
	public int life;
	/// <summary>
	/// 死后复活已经被使用
	/// </summary>
	public bool reviveHasUsed;
}
