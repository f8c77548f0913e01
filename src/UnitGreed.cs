/*
 * Stores a greed cell and a MainScript reference; Start and Update are empty.
 */
using System;
using UnityEngine;
[Serializable]
public class UnitGreed : MonoBehaviour
{
	internal Vector2 greed;
	
	internal MainScript main;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
}
