/*
 * Clicking this object's collider shows an interstitial ad through ChartboostAndroid.
 */
using System;
using UnityEngine;

[Serializable]
public class CBJSTest : MonoBehaviour
{
	
	public CBJSTest()
	{
	}
	
	public virtual void OnMouseDown()
	{
		ChartboostAndroid.showInterstitial(null);
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
