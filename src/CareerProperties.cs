using UnityEngine;

/// <summary>
/// 职业属性
/// </summary>
public struct CareerProperties
{
	public int id;//职业id
	public int lifeTotal;//职业生命力
	public int defence;//职业防御值
	public int actionTotal;//职业行动力
	public int hiddenTotal;//职业隐秘
	public int atrocityTotal;//职业残忍
    /// <summary>
    /// Opening values sit beside the Total maxima, but nothing here keeps an opening value at or
    /// below its maximum.
    /// </summary>
    public int actionInit;//职业开局行动力
    public int hiddenInit;//职业开局隐秘
    public int atrocityInit;//职业开局残忍
    public CardDeckProperties cardDeck;//卡组
}
