/*
 * Serializable data types for level setup. A Wave has a spawn time, a fast-spawn award and a list
 * of UnitSpawn entries. FastWaveModifier and MatchNumberClass only hold values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UnitSpawn
{
	
	public float time;
	public string unitTag;
	public int line;
	public float waitTime;
	public int neededBreadAmount;
	public float speed;
	
	public UnitSpawn(string newUnitTag, float newWaitTime, int newNeededBreadAmount, float newSpeed)
	{
		// time and line are not set here and stay 0 until assigned.
		this.unitTag = newUnitTag;
		this.waitTime = newWaitTime;
		this.neededBreadAmount = newNeededBreadAmount;
		this.speed = newSpeed;
	}
}

[Serializable]
public class Wave
{
	
	public float waveSpawnTime;
	public int waveFastSpawnAward;
	public List<UnitSpawn> unitSpawnList;
	
	public Wave()
	{
		// A new Wave starts with an empty spawn list, never null.
		this.unitSpawnList = new List<UnitSpawn>();
	}
}

[Serializable]
public class FastWaveModifier
{
	
	public int award;
	public float duration;
	public float goldScale;
}

[Serializable]
public class MatchNumberClass
{
	
	public int line;
	public Vector2 match;
	public int length;
	
	public MatchNumberClass(int newLine, Vector2 newMatch, int newLength)
	{
		this.line = newLine;
		this.match = newMatch;
		this.length = newLength;
	}
}
