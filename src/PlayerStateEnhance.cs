using UnityEngine;

/// <summary>
/// 玩家状态加成
/// </summary>
public struct PlayerStateEnhance
{
	/// <summary>
	/// 生命力加成值
	/// </summary>
	public int life;
	/// <summary>
	/// 行动力加成值
	/// </summary>
	public int action;
}
