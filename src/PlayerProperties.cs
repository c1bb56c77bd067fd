using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so Unity can store it; a default struct holds null lists until they are assigned.
/// </summary>
[System.Serializable]
public struct PlayerProperties
{
	/// <summary>
	/// 拥有的职业id
	/// </summary>
	public List<int> ownedCareers;
	/// <summary>
	/// 职业状态
	/// </summary>
	public List<CareerState> careerState;
    /// <summary>
    /// 卡组数据
    /// </summary>
    public List<CareerDeck> decks;
    /// <summary>
    /// 游戏进度
    /// </summary>
    public List<CareerGameProgress> gameProgress;
	/// <summary>
	/// 被选中的职业
	/// </summary>
	public int selectedCareer;
	/// <summary>
	/// 选中的战役
	/// </summary>
	public BattleSelector selectedBattle;
}
