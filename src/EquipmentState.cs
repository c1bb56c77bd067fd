using UnityEngine;

/// <summary>
/// 装备状态
/// </summary>
public struct EquipmentState
{
	/// <summary>
	/// 装备已经被使用
	/// </summary>
	public bool hasBeanUsed;
}
