/*
 * Player card hit range, numbered from zero, unlike the monster range enum.
 */
using UnityEngine;

public enum PlayerCardHitRangeType
{
	Short = 0,
    Remote = 1,
}
