using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家手牌、玩家牌库、玩家正在打出的牌
/// </summary>
public struct PlayerCardsHolder
{
    /// <summary>
    /// 牌库
    /// </summary>
    public List<PlayerCard> deck;

    /// <summary>
    /// 手牌
    /// </summary>
    public List<PlayerCard> hand;

    /// <summary>
    /// 正在打出的牌
    /// </summary>
    public PlayerCard playing;
}
