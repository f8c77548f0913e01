/*
 * Takes over a bread that hit a chain customer and flies it from customer to customer. It delivers
 * one bread at each stop until chainLength runs out or no unvisited customer is left, then
 * destroys itself. BeginChain starts the chain, and Update steers toward the current target.
 * RecievedBread is called on arrival and uses findARandomUnit to choose the next customer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class ChainBread : MonoBehaviour
{
	
	/// <summary>
	/// The first customer hit counts as one link; with 2, the bread visits one more customer before
	/// it is destroyed.
	/// </summary>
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
		// With the collider off, the flying bread causes no further contacts on its way between
		// customers.
		base.gameObject.collider.enabled = false;
		this.unitsRecieved.Add(lastGO);
		// A negative length becomes 0 here, so the decrement below drops it under 1 and the bread
		// is destroyed at once.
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
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	
	public virtual void Rotate()
	{
	}
	
	public virtual void RecievedBread()
	{
		this.chainLength--;
		// A target that was destroyed during the flight still uses up a link, but nothing is
		// delivered to it.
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
	
	/// <summary>
	/// Picks a random customer on the field that this bread has not reached yet and flies to it;
	/// with none left the bread is destroyed.
	/// </summary>
	public virtual void findARandomUnit()
	{
		List<GameObject> candidates = new List<GameObject>();
		if (this.mainScript != null)
		{
			for (int i = 0; i < this.mainScript.tedadSatrhaUnitha; i++)
			{
				for (int x = 0; x < this.mainScript.tedadSotoonhaUnitha; x++)
				{
					// The same object found in more than one grid cell is added only once, so it
					// is no more likely to be chosen.
					if (this.mainScript.units[i, x] != null && !this.unitsRecieved.Contains(this.mainScript.units[i, x]) && !candidates.Contains(this.mainScript.units[i, x]))
					{
						candidates.Add(this.mainScript.units[i, x]);
					}
				}
			}
		}
		if (candidates.Count == 0)
		{
			this.currentDestActor = null;
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else
		{
			this.currentDestActor = candidates[UnityEngine.Random.Range(0, candidates.Count)];
			this.destination = this.currentDestActor.transform.position;
		}
	}
	
	public virtual void Update()
	{
		// The target is followed while it walks; within 15 units the bread has arrived.
		if (this.currentDestActor != null)
		{
			this.destination = this.currentDestActor.transform.position;
		}
		this.direction = this.destination - base.transform.position;
		// Depth is ignored, so a target on a different z can still be reached within 15 units.
		this.direction.z = 0f;
		if (this.direction.magnitude >= 15f)
		{
			// The direction is normalized, so the bread flies at a constant 500 units per second
			// whatever the distance.
			base.rigidbody.velocity = this.direction.normalized * this.speed;
		}
		else
		{
			base.rigidbody.velocity = Vector3.zero;
			this.RecievedBread();
		}
	}
	
	public virtual void Main()
	{
	}
}
