/*
 * Drives this object's TopKerkere animation as a cover that slides down to pause the game and back
 * up to resume it. ToolkitButtonDown records the cursor and polls DraggingKerkere every 0.01 s. A
 * vertical drag of more than 10 pixels in the direction bIsDown allows, or a direct
 * GamePauseButtonDown call, reverses the animation's speed and replays it. EndGoingDown then
 * records which way it ran and pauses MainScript or TutorialMainScript after a forward run.
 * bCanTouch, flipped by StartGoingDown and again by EndGoingDown, blocks toggles between the two
 * calls.
 */
using System;
using UnityEngine;
[Serializable]
public class TopKerkere : MonoBehaviour
{
	internal Vector3 StartDragMousePosition;
	/// <summary>
	/// Starts at -1 so that the first accepted toggle makes it 1 and plays the clip forward; each
	/// later toggle flips its sign again.
	/// </summary>
	internal float animSpeed = -1f;
	internal bool bCanTouch = true;
	internal bool bIsDown;
	public GameObject button;
	public virtual void ToolkitButtonDown()
	{
		StartDragMousePosition = Input.mousePosition;
		base.InvokeRepeating("DraggingKerkere", 0.01f, 0.01f);
	}
	
	public virtual void StartGoingDown()
	{
		bCanTouch = !bCanTouch;
	}
	
	public virtual void EndGoingDown()
	{
		this.bCanTouch = !this.bCanTouch;
		if (base.gameObject.animation["TopKerkere"].speed > 0f)
		{
			if (GameObject.FindGameObjectWithTag("MainScript") != null)
			{
				((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).Pause();
			}
			if (GameObject.FindGameObjectWithTag("TutorialMainScript") != null)
			{
				((TutorialMainScript)GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent(typeof(TutorialMainScript))).Pause();
			}
		}
		if (base.gameObject.animation["TopKerkere"].speed > 0f)
		{
			this.bIsDown = true;
		}
		else
		{
			this.bIsDown = false;
		}
	}
	
	public virtual void GamePauseButtonDown()
	{
		if (bCanTouch)
		{
			animSpeed *= -1f;
			base.gameObject.animation["TopKerkere"].speed = this.animSpeed;
			if (bIsDown)
			{
				if (GameObject.FindGameObjectWithTag("MainScript") != null)
				{
					((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).UnPause();
				}
				if (GameObject.FindGameObjectWithTag("TutorialMainScript") != null)
				{
					((TutorialMainScript)GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent(typeof(TutorialMainScript))).UnPause();
				}
				// With bIsDown set, the flipped speed is negative, so the clip is rewound from its
				// end rather than from 0.
				base.gameObject.animation["TopKerkere"].time = base.gameObject.animation["TopKerkere"].length;
			}
			else
			{
				base.gameObject.animation["TopKerkere"].time = 0f;
			}
			base.gameObject.animation.Play("TopKerkere");
		}
		if (base.IsInvoking("DraggingKerkere"))
		{
			base.CancelInvoke("DraggingKerkere");
		}
	}
	
	public virtual bool KerkereUp()
	{
		// Example: a drag start at y 300 and a cursor now at y 315 gives 15 > 10, which raises the
		// cover only if it is down.
		if (Input.mousePosition.y - this.StartDragMousePosition.y > 10f && this.bIsDown)
		{
			this.GamePauseButtonDown();
			return true;
		}
		return false;
	}
	
	public virtual bool KerkereDown()
	{
		if (-(Input.mousePosition.y - this.StartDragMousePosition.y) > 10f && !this.bIsDown)
		{
			this.GamePauseButtonDown();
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
		else if (base.IsInvoking("DraggingKerkere"))
		{
			base.CancelInvoke("DraggingKerkere");
		}
	}
}
