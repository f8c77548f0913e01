/*
 * Slides a shutter up or down by playing its BottomKerkere animation forward or backward. A button
 * press or a vertical mouse drag toggles it. ResourceKerkereDown starts a poll every 0.01 s that
 * toggles the shutter once the pointer has moved more than 10 pixels, and each toggle cancels that
 * poll. EndGoingDown runs when the clip ends and stores the resting position in bIsDown.
 */
using System;
using UnityEngine;

[Serializable]
public class BottomKerkere : MonoBehaviour
{
	
	internal Vector3 StartDragMousePosition;
	internal int speed;
	internal float animSpeed;
	internal bool bIsDown;
	
	public BottomKerkere()
	{
		this.speed = 600;
		// This is negated before every play, so the first toggle runs the clip forward at +1 and
		// the next one backward at -1.
		this.animSpeed = -1f;
	}
	
	public virtual void Start()
	{
		base.animation.Stop();
		base.gameObject.animation["BottomKerkere"].time = 0f;
	}
	
	public virtual void ResourceKerkereDown()
	{
		this.StartDragMousePosition = Input.mousePosition;
		this.InvokeRepeating("DraggingKerkere", 0.01f, 0.01f);
	}
	
	public virtual void EndGoingDown()
	{
		base.gameObject.collider.enabled = true;
		MonoBehaviour.print("endgoing down");
		// A forward clip has just lowered the shutter; a reversed one has raised it.
		if (base.gameObject.animation["BottomKerkere"].speed > 0.0f)
		{
			this.bIsDown = true;
		}
		else
		{
			this.bIsDown = false;
		}
	}
	
	public virtual void ResourceKerkereButtonDown()
	{
		this.animSpeed = this.animSpeed * -1;
		base.gameObject.animation["BottomKerkere"].speed = this.animSpeed;
		if (this.bIsDown)
		{
			// bIsDown changes only in EndGoingDown, so the clip always restarts from the end it
			// last rested at, even if it is reversed mid-play.
			base.gameObject.animation["BottomKerkere"].time = base.gameObject.animation["BottomKerkere"].length;
		}
		else
		{
			base.gameObject.animation["BottomKerkere"].time = 0f;
		}
		base.gameObject.animation.Play("BottomKerkere");
		if (this.IsInvoking("DraggingKerkere"))
		{
			this.CancelInvoke("DraggingKerkere");
		}
	}
	
	public virtual bool KerkereDown()
	{
		// Screen y grows upward, so this fires on an upward drag while the shutter is up.
		if ((Input.mousePosition.y - this.StartDragMousePosition.y > 10f) && !this.bIsDown)
		{
			this.ResourceKerkereButtonDown();
			return true;
		}
		return false;
	}
	
	public virtual bool KerkereUp()
	{
		if ((-(Input.mousePosition.y - this.StartDragMousePosition.y) > 10f) && this.bIsDown)
		{
			this.ResourceKerkereButtonDown();
			return true;
		}
		return false;
	}
	
	public virtual void DraggingKerkere()
	{
		if (Input.GetButton("Fire1"))
		{
			if (!this.KerkereDown())
			{
				this.KerkereUp();
			}
		}
		else
		{
			this.CancelInvoke("DraggingKerkere");
		}
	}
	
	public virtual void Main()
	{
	}
}
