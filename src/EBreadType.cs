/*
 * Bread kinds; Iranian equals Chain (2) and Sangak equals Splash (3).
 */
using UnityEngine;

public enum EBreadType
{
	NoBread = 0,
	Normal = 1,
	Chain = 2,
	Splash = 3,
	Iranian = Chain,
	Sangak = Splash
}
