using System;
using UnityEngine;

[Serializable]
public class IsfahanTutorialOne : MonoBehaviour
{
	
	internal MainScript mainScript;
	public GameObject sale;
	/// <summary>
	/// Holds tutorial step progress.
	/// </summary>
	internal int stage;
	
	public IsfahanTutorialOne()
	{
	}
	
	public virtual void Main()
	{
	}
}
