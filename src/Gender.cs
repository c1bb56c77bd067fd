using UnityEngine;

/// <summary>
/// 性别
/// </summary>
public enum Gender
{
	/// <summary>
	/// UNKNOW is 0, so a Gender that was never set reads as unknown.
	/// </summary>
	UNKNOW = 0,
	MALE = 1,
	FEMALE = 2
}
