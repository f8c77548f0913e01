/*
 * Customer kinds; none is 0, so Unit1 to Unit6 hold 1 to 6.
 */
using UnityEngine;

public enum EnumUnits
{
	none,
	Unit1,
	Unit2,
	Unit3,
	Unit4,
	Unit5,
	Unit6,
	Boss1,
	SpecialUnit1,
	SpecialUnit2,
	SpecialUnit3
}
