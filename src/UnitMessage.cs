/*
 * Pairs a sprite collection object with a sprite name that SetUnitMessage reads.
 */
using UnityEngine;

[System.Serializable]
public class UnitMessage
{
	public GameObject unitMessageSpritesCollection;
	public string SpriteName;
}
