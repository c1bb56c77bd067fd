/*
 * Tag names used to find the battle scene's anchor objects by tag.
 */
using UnityEngine;

public class Tags {
	public const string MONSTER_CARDS_POS = "monserCardsPos";
	public const string HAND_CARDS_POS = "handCardsPos";
	public const string POOL_CONTAINER = "poolContainer";
}
