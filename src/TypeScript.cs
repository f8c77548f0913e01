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
		this.verticalSwapOffset = Screen.width * this.verticalSwapOffset / 640f;
		this.horizontalSwapOffset = Screen.width * this.horizontalSwapOffset / 640f;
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
	
	public virtual void OnMouseDown()
	{
		// A drag starts only while no match is being worked out and this tile is not mid-swap; the
		// cursor is then polled every 0.01 s.
		if (!this.main.bIsFindingMatch && !this.bIsDragging)
		{
			this.StartDragMouseLocation = Input.mousePosition;
			base.InvokeRepeating("DraggingType", 0f, 0.01f);
		}
	}
	
	public virtual void DraggingType()
	{
		if (Input.GetButton("Fire1"))
		{
			// The first direction past the offset wins, in the order left, right, up, down. x is the
			// row and y the column, and up lowers the row.
			Vector2 greed = new Vector2(-1f, -1f);
			if (this.currentGreed.y > 0f && Input.mousePosition.x - this.StartDragMouseLocation.x < -this.horizontalSwapOffset)
			{
				greed = new Vector2(this.currentGreed.x, this.currentGreed.y - 1f);
			}
			else if (this.currentGreed.y < this.main.tedadSotoonhaTypeha - 1 && Input.mousePosition.x - this.StartDragMouseLocation.x > this.horizontalSwapOffset)
			{
				greed = new Vector2(this.currentGreed.x, this.currentGreed.y + 1f);
			}
			else if (this.currentGreed.x > 0f && Input.mousePosition.y - this.StartDragMouseLocation.y > this.verticalSwapOffset)
			{
				greed = new Vector2(this.currentGreed.x - 1f, this.currentGreed.y);
			}
			else if (this.currentGreed.x < this.main.tedadSatrhaTypeha - 1 && Input.mousePosition.y - this.StartDragMouseLocation.y < -this.verticalSwapOffset)
			{
				greed = new Vector2(this.currentGreed.x + 1f, this.currentGreed.y);
			}
			if (greed != new Vector2(-1f, -1f))
			{
				// The two tiles glide into each other's cells; Update swaps them on arrival.
				this.bIsDragging = true;
				((TypeScript)this.main.types[(int)greed.x, (int)greed.y].GetComponent(typeof(TypeScript))).destination = this.main.GreedToWorldPositionTypes(this.currentGreed);
				this.destination = this.main.GreedToWorldPositionTypes(greed);
				this.matchCheckTypeGreed = greed;
				// Set here so that OnMouseDown refuses new drags on any tile.
				this.main.bIsFindingMatch = true;
				base.CancelInvoke("DraggingType");
			}
		}
		else
		{
			base.CancelInvoke("DraggingType");
		}
	}
	
	/// <summary>
	/// Exchanges this tile and the one at matchCheckTypeGreed in main.types, with their
	/// currentGreed; matchCheckTypeGreed then names the other tile's new cell, so UnSwap can find it.
	/// </summary>
	public virtual void Swap()
	{
		Vector2 greed = this.matchCheckTypeGreed;
		GameObject other = this.main.types[(int)greed.x, (int)greed.y];
		this.main.types[(int)greed.x, (int)greed.y] = base.gameObject;
		this.main.types[(int)this.currentGreed.x, (int)this.currentGreed.y] = other;
		((TypeScript)other.GetComponent(typeof(TypeScript))).currentGreed = this.currentGreed;
		this.matchCheckTypeGreed = this.currentGreed;
		this.currentGreed = greed;
	}
	
	public virtual void UnSwap()
	{
		this.Swap();
		this.destination = this.main.GreedToWorldPositionTypes(this.currentGreed);
		((TypeScript)this.main.types[(int)this.matchCheckTypeGreed.x, (int)this.matchCheckTypeGreed.y].GetComponent(typeof(TypeScript))).destination = this.main.GreedToWorldPositionTypes(this.matchCheckTypeGreed);
	}
	
	/// <summary>
	/// Shows a hidden tile again in place as the typePrefabs entry with that tag.
	/// </summary>
	public virtual void Init(string tag, Vector2 greed)
	{
		base.gameObject.tag = tag;
		((tk2dSprite)base.gameObject.GetComponent(typeof(tk2dSprite))).SetSprite(((tk2dSprite)this.main.typePrefabs[this.main.getPrefabIndex(this.main.typePrefabs, tag)].GetComponent(typeof(tk2dSprite))).spriteName);
		base.gameObject.renderer.enabled = true;
		base.gameObject.collider.enabled = true;
		this.SetGreed(greed);
	}
}
