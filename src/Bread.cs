/*
 * Moves a thrown bread in a straight line for a limited time, then destroys it and adds one to
 * MainScript.outOfSceneBreads. When it hits a customer, InitBreadType chooses by type: a Normal
 * bread is destroyed, a Chain bread becomes a ChainBread, and a Splash bread becomes a
 * SplashBreadMain.
 */
using System;
using UnityEngine;

[Serializable]
public class Bread : MonoBehaviour
{
	
	internal float lifeSpan;
	internal Vector3 direction;
	public int speed;
	public EBreadType type;
	
	public Bread()
	{
		// The bread flies for 1.5 seconds of game time before it counts as missed.
		this.lifeSpan = 1.5f;
		this.speed = 700;
	}
	
	public virtual void init(string tag, Vector3 direction, EBreadType type)
	{
		// Customers read the tag to tell which bread this is.
		base.gameObject.tag = tag;
		((tk2dSprite)base.gameObject.GetComponent(typeof(tk2dSprite))).SetSprite(this.TypeTagToSpriteBread(tag));
		this.direction = direction;
		this.type = type;
	}
	
	public virtual void Rotate()
	{
	}
	
	public virtual void Update()
	{
		this.lifeSpan -= Time.deltaTime;
		if (this.lifeSpan > 0f)
		{
			this.Rotate();
			// direction is used as given, not normalized, so its length scales the speed of 700.
			base.rigidbody.velocity = this.direction * this.speed;
		}
		else
		{
			// The missed bread is counted only when a MainScript object exists; the bread is
			// destroyed either way.
			if (GameObject.FindGameObjectWithTag("MainScript") != null)
			{
				((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).outOfSceneBreads = ((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).outOfSceneBreads + 1;
			}
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
	
	public virtual string TypeTagToSpriteBread(string typeTag)
	{
		if (typeTag == "cake1")
		{
			return "Bread1";
		}
		if (typeTag == "cake2")
		{
			return "Bread2";
		}
		if (typeTag == "cake3")
		{
			return "Bread3";
		}
		if (typeTag == "cake4")
		{
			return "Bread4";
		}
		// Any tag other than cake1 to cake4 yields String.Empty.
		return String.Empty;
	}
	
	public virtual void DestoryIt(GameObject touchedUnit)
	{
		this.InitBreadType(touchedUnit);
	}
	
	public virtual void InitBreadType(GameObject touchedUnit)
	{
		var breadType = type;
		if (breadType == EBreadType.Normal)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		else if (breadType == EBreadType.Chain)
		{
			// A Chain bread with no touched unit keeps flying until its lifespan runs out.
			if (touchedUnit != null)
			{
				// Destroy takes effect after the current frame, so the ChainBread can still be
				// added and started on the same object; it inherits the object's tag.
				UnityEngine.Object.Destroy(this);
				base.gameObject.AddComponent(typeof(ChainBread));
				((ChainBread)base.gameObject.GetComponent(typeof(ChainBread))).BeginChain(touchedUnit);
			}
		}
		else if (breadType == EBreadType.Splash)
		{
			base.gameObject.AddComponent(typeof(SplashBreadMain));
			// If the SplashBreadMain cannot be found, the whole bread object is removed instead.
			if ((SplashBreadMain)base.gameObject.GetComponent(typeof(SplashBreadMain)) != null)
			{
				((SplashBreadMain)base.gameObject.GetComponent(typeof(SplashBreadMain))).Splash(touchedUnit);
				UnityEngine.Object.Destroy(this);
			}
			else
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
