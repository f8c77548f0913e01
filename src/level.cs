/*
 * Holds one level's settings: spawn waves, wave modifiers, a boss, gold amounts for one to three
 * stars, six pre-level unit pictures, and the next level and city names. Awake keeps the object
 * alive across scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class level : MonoBehaviour
{
	public List<Wave> unitSpawnList = new List<Wave>();
	public List<FastWaveModifier> sales = new List<FastWaveModifier>();
	public GameObject boss;
	public int oneStarGold;
	public int twoStarGold;
	public int threeStarGold;
	public EnumUnits preLevelUnitPicOne;
	public EnumUnits preLevelUnitPicTwo;
	public EnumUnits preLevelUnitPicThree;
	public EnumUnits preLevelUnitPicFour;
	public EnumUnits preLevelUnitPicFive;
	public EnumUnits preLevelUnitPicSix;
	public string nextLevelName;
	public string nextCityName;
	public virtual void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
