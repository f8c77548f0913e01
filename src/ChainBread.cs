using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class ChainBread : MonoBehaviour
{
	
	public int chainLength = 2;
	internal MainScript mainScript;
	internal List<GameObject> unitsRecieved;
	internal int speed;
	internal GameObject currentDestActor;
	internal Vector3 destination;
	internal Vector3 direction;
	
	public ChainBread()
	{
		this.unitsRecieved = new List<GameObject>();
		this.speed = 500;
	}
	
	public virtual void BeginChain(GameObject lastGO)
	{
		// Collider is turned off so the chain bread does not hit units again while it travels.
		base.gameObject.collider.enabled = false;
		this.unitsRecieved.Add(lastGO);
		// Negative lengths become 0; with the default 2, one more unit is sought after the first
		// hit.
		this.chainLength = Mathf.Clamp(this.chainLength, 0, this.chainLength);
		if (GameObject.FindGameObjectWithTag("MainScript") != null)
		{
			this.mainScript = (MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript));
		}
		this.chainLength--;
		if (this.chainLength > 0)
		{
			this.findARandomUnit();
		}
	}
	
	public virtual void Rotate()
	{
	}
	
	/// <summary>
	/// Each delivery costs one link; a bread that reaches zero is destroyed.
	/// </summary>
	public virtual void RecievedBread()
	{
		this.chainLength--;
		if (this.currentDestActor != null)
		{
			if ((unit)this.currentDestActor.GetComponent(typeof(unit)) != null)
			{
				((unit)this.currentDestActor.GetComponent(typeof(unit))).BreadReceived(1, base.tag);
			}
			else if ((SpecialUnit)this.currentDestActor.GetComponent(typeof(SpecialUnit)) != null)
			{
				((SpecialUnit)this.currentDestActor.GetComponent(typeof(SpecialUnit))).BreadReceived(1, base.tag);
			}
			// Units already served are remembered alongside the first one hit.
			this.unitsRecieved.Add(this.currentDestActor);
		}
		if (this.chainLength > 0)
		{
			this.findARandomUnit();
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	
	public virtual void Main()
	{
	}
}
