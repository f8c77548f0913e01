using System;
using UnityEngine;
[Serializable]
public partial class TypeScript : MonoBehaviour
{
	internal float speed = 300f;
	public Vector2 currentGreed;
	internal Vector3 destination;
	internal MainScript main;
	internal Vector3 StartDragMouseLocation;
	internal Vector2 matchCheckTypeGreed = new Vector2(-1f, -1f);
	internal bool bIsDragging;
	internal float verticalSwapOffset = 40f;
	internal float horizontalSwapOffset = 40f;
	public virtual void DestroyIt(int i)
	{
		base.gameObject.renderer.enabled = false;
		base.gameObject.collider.enabled = false;
	}
	
	public virtual void Start()
	{
		if (GameObject.FindGameObjectWithTag("MainScript") != null)
		{
			this.main = (MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript));
		}
		// Offsets are authored for a 640-wide screen; at 1280 wide, 40 becomes 80.
		this.verticalSwapOffset = ((float)Screen.width + 0f) * this.verticalSwapOffset / 640f;
		this.horizontalSwapOffset = ((float)Screen.width + 0f) * this.horizontalSwapOffset / 640f;
	}
	
	public virtual void SetGreed(Vector2 newGreed)
	{
		this.currentGreed = newGreed;
		base.gameObject.transform.position = this.main.GreedToWorldPositionTypes(this.currentGreed);
		this.destination = base.gameObject.transform.position;
	}
	
	public virtual void Update()
	{
		// A zero destination marks the tile as idle, so a real target at the world origin would
		// never be moved to.
		if (this.destination != new Vector3(0f, 0f, 0f))
		{
			// Within 8 units the tile snaps to its cell, because at speed 300 it would overshoot
			// instead of landing.
			if (Mathf.Abs((this.destination - base.gameObject.transform.position).magnitude) < 8f)
			{
				base.transform.position = this.destination;
				base.rigidbody.velocity = new Vector3(0f, 0f, 0f);
				if (this.bIsDragging)
				{
					this.bIsDragging = false;
					this.Swap();
					// No match after a drag swap sends the tile back; bIsFindingMatch stays set
					// until the return glide lands and matchCheckTypeGreed is cleared.
					if (this.main != null && !this.main.FindMatch())
					{
						this.main.bIsFindingMatch = true;
						this.UnSwap();
						print("swap");
					}
				}
				else
				{
					this.destination = new Vector3(0f, 0f, 0f);
					if (this.matchCheckTypeGreed != new Vector2(-1f, -1f))
					{
						this.matchCheckTypeGreed = new Vector2(-1f, -1f);
						if (this.main != null)
						{
							this.main.bIsFindingMatch = false;
						}
					}
				}
			}
			else
			{
				// Velocity points at the destination with magnitude equal to speed, whatever the
				// distance.
				base.rigidbody.velocity = (this.destination - base.transform.position) / ((this.destination - base.transform.position).magnitude / this.speed);
			}
		}
	}
}
