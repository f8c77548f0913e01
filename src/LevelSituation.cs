/*
 * A level's state, from Locked (0) through Ready and Won to Lost (3).
 */
using UnityEngine;

public enum LevelSituation
{
	Locked,
	Ready,
	Won,
	Lost
}
