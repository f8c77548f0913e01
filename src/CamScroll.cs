/*
 * Drives the map camera from touches. A one-finger drag pans the camera, with a fling when the
 * finger lifts, and a two-finger pinch zooms it. Edge raycasts stop panning or zooming out past
 * the colliders that make up the map. Update works out the state ("", "move", "zoom") from the
 * touch count and passes it to SetCamStates, which starts the timed sampling methods. Those
 * methods write a target position or target zoom, and Update then eases the camera toward that
 * target every frame. The class also draws a back-button texture through OnGUI.
 */
using System;
using UnityEngine;

[Serializable]
public class CamScroll : MonoBehaviour
{
	
	internal Vector2 previousTouchPosition;
	internal Vector2 prePreviousTouchPosition;
	internal Vector2 startTouchPosition;
	/// <summary>
	/// The zero vector means there is no pan target.
	/// </summary>
	internal Vector3 destination;
	internal float startZoomTouchesDistance;
	/// <summary>
	/// Zero means there is no zoom target; a pinch target is clamped to minZoom..maxZoom, so it is
	/// never zero while minZoom is positive.
	/// </summary>
	internal float desiredZoom;
	public float maxZoom = 1.5f;
	public float minZoom = 0.5f;
	public GameObject levelCamera;
	internal string camState;
	public Texture currentTexture;
	public Texture backtext_Down;
	public Texture backtex;
	/// <summary>
	/// A single touch must travel this many pixels from where it started before it counts as a pan.
	/// </summary>
	public float camStartScrollOffset = 150f;
	[NonSerialized]
	public static float camMultiplier = 9f;
	[NonSerialized]
	public static float camZoomMultiplier = 0.03f;
	internal int previousTouchCount;
	internal Vector3 mystartTouchPosition;
	internal GameObject downLevelGameObject;
	internal bool bDidDrag;
	public GameObject tm;
	public GameObject tm2;
	
	public virtual void Start()
	{
	}
	
	public virtual void OnGUI()
	{
		if (!(bool)currentTexture)
		{
			return;
		}
		// Draws the button across the bottom-left 40% of the screen width and 10% of its height.
		GUI.DrawTexture(new Rect(0f, Screen.height - (Screen.height * 0.1f), Screen.width * 0.4f, Screen.height * 0.1f), currentTexture, ScaleMode.StretchToFill, true);
	}
	
	public virtual void DisableBackButton()
	{
		this.currentTexture = null;
		if (GameObject.Find("tk2dCamera") != null)
		{
			Transform transform;
			// Only direct children of the tk2dCamera object are checked for the name Back.
			System.Collections.IEnumerator enumerator = GameObject.Find("tk2dCamera").transform.GetEnumerator();
			while (enumerator.MoveNext())
			{
				transform = (Transform)enumerator.Current;
				if (transform.name == "Back")
				{
					transform.gameObject.collider.enabled = false;
				}
			}
		}
	}
	
	public virtual void BackDown()
	{
		this.currentTexture = this.backtext_Down;
	}
	
	public virtual void BackUp()
	{
		this.currentTexture = this.backtex;
	}
	
	public virtual void Update()
	{
		switch (Input.touchCount)
		{
		case 0:
			this.SetCamStates(String.Empty);
			break;
		case 1:
			if (this.camState != "move")
			{
				// On the first frame of a single touch, the start point is recorded and any
				// leftover pan or zoom target is dropped.
				if (this.previousTouchCount != 1)
				{
					this.mystartTouchPosition = Input.GetTouch(0).position;
					this.desiredZoom = 0f;
					this.destination = new Vector3(0f, 0f);
					this.bDidDrag = false;
				}
				else
				{
					// Example: a touch that starts at (100,100) and reaches (220,200) has moved
					// about 156 pixels, which exceeds 150, so panning begins.
					if (Vector2.Distance(this.mystartTouchPosition, Input.GetTouch(0).position) > this.camStartScrollOffset)
					{
						this.SetCamStates("move");
					}
				}
			}
			break;
		// Two touches enter the zoom state; a fresh two-finger touch takes the pinch baseline again.
		case 2:
			this.SetCamStates("zoom");
			break;
		default:
			this.SetCamStates(String.Empty);
			break;
		}
		this.previousTouchCount = Input.touchCount;
		// A pending pan takes priority; the zoom target is eased only when no pan target is set.
		if (this.destination != new Vector3(0f, 0f, 0f))
		{
			if (Vector3.Magnitude(this.destination - this.levelCamera.transform.position) > 3f)
			{
				// The camera covers 5% of the remaining distance each frame and snaps to the
				// target once it is within 3 units.
				Vector3 nextPosition = Vector3.Lerp(this.levelCamera.transform.position, this.destination, 0.05f);
				this.levelCamera.transform.position = this.TraceDestination(nextPosition);
			}
			else
			{
				this.levelCamera.transform.position = this.destination;
				this.destination = new Vector3(0f, 0f, 0f);
			}
		}
		else
		{
			if (this.desiredZoom != 0f)
			{
				if (Mathf.Abs(((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale - this.desiredZoom) > 0.04f)
				{
					// The zoom covers 10% of the remaining gap each frame and snaps once it is
					// within 0.04.
					float nextZoom = Mathf.Lerp(((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale, this.desiredZoom, 0.1f);
					if (nextZoom < ((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale)
					{
						// A step that lowers zoomScale is applied only while ZoomTrace finds a
						// collider. Otherwise the target is reset to the current scale, which ends
						// the zoom on the next frame.
						if (this.ZoomTrace(nextZoom))
						{
							((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale = nextZoom;
						}
						else
						{
							this.desiredZoom = ((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale;
						}
					}
					else
					{
						((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale = nextZoom;
					}
				}
				else
				{
					((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale = this.desiredZoom;
					this.desiredZoom = 0f;
				}
			}
		}
	}
	
	public virtual Vector3 TraceDestination(Vector3 newDest)
	{
		Ray ray = default(Ray);
		RaycastHit raycastHit = default(RaycastHit);
		// Each axis is handled separately. If the camera would move on an axis, a ray is cast from
		// the screen edge it is moving toward. When that ray hits nothing, the axis is frozen at
		// the current position in both the result and the stored destination.
		if (newDest.x == this.levelCamera.transform.position.x)
		{
			this.destination.x = this.levelCamera.transform.position.x;
			newDest.x = this.destination.x;
		}
		else
		{
			if (newDest.x > this.levelCamera.transform.position.x)
			{
				ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width, Screen.height / 2));
				Physics.Raycast(ray.origin, ray.direction, out raycastHit, 10000f);
				if (raycastHit.collider == null)
				{
					this.destination.x = this.levelCamera.transform.position.x;
					newDest.x = this.destination.x;
				}
			}
			else
			{
				ray = Camera.main.ScreenPointToRay(new Vector2(1f, Screen.height / 2));
				Physics.Raycast(ray.origin, ray.direction, out raycastHit, 10000f);
				if (raycastHit.collider == null)
				{
					this.destination.x = this.levelCamera.transform.position.x;
					newDest.x = this.destination.x;
				}
			}
		}
		if (newDest.y == this.levelCamera.transform.position.y)
		{
			this.destination.y = this.levelCamera.transform.position.y;
			newDest.y = this.destination.y;
		}
		else
		{
			if (newDest.y > this.levelCamera.transform.position.y)
			{
				ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height));
				Physics.Raycast(ray.origin, ray.direction, out raycastHit, 10000f);
				if (raycastHit.collider == null)
				{
					this.destination.y = this.levelCamera.transform.position.y;
					newDest.y = this.destination.y;
				}
			}
			else
			{
				ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, 1f));
				Physics.Raycast(ray.origin, ray.direction, out raycastHit, 10000f);
				if (raycastHit.collider == null)
				{
					this.destination.y = this.levelCamera.transform.position.y;
					newDest.y = this.destination.y;
				}
			}
		}
		return newDest;
	}
	
	public virtual bool ZoomTrace(float newZoom)
	{
		Ray ray = default(Ray);
		RaycastHit raycastHit = default(RaycastHit);
		RaycastHit raycastHit2 = default(RaycastHit);
		// Rays are cast from the bottom-centre and top-centre of the screen; the method returns
		// true if either one hits a collider.
		ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, 1f));
		Physics.Raycast(ray.origin, ray.direction, out raycastHit, 10000f);
		ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height));
		Physics.Raycast(ray.origin, ray.direction, out raycastHit2, 10000f);
		return raycastHit.collider != null || raycastHit2.collider != null;
	}
	
	public virtual void SetCamStates(string newState)
	{
		// The work runs on a change of state, or when a two-finger touch begins after a frame with
		// a different touch count.
		if (this.camState != newState || Input.touchCount == 2 && this.previousTouchCount != 2)
		{
			this.camState = newState;
			if (newState == String.Empty)
			{
				this.desiredZoom = 0f;
			}
			else if (newState == "zoom")
			{
				this.desiredZoom = 0f;
				this.destination = new Vector3(0f, 0f);
				this.PreZoom();
				// Any map item pressed at the start of the gesture is released by calling Up on
				// the first of CityScript, CountryButton or CityLevelsScript that it has.
				if (this.downLevelGameObject != null)
				{
					if ((CityScript)this.downLevelGameObject.GetComponent(typeof(CityScript)) != null)
					{
						((CityScript)this.downLevelGameObject.GetComponent(typeof(CityScript))).Up();
					}
					else if ((CountryButton)this.downLevelGameObject.GetComponent(typeof(CountryButton)) != null)
					{
						((CountryButton)this.downLevelGameObject.GetComponent(typeof(CountryButton))).Up();
					}
					else if ((CityLevelsScript)this.downLevelGameObject.GetComponent(typeof(CityLevelsScript)) != null)
					{
						((CityLevelsScript)this.downLevelGameObject.GetComponent(typeof(CityLevelsScript))).Up();
					}
				}
			}
			else if (newState == "move")
			{
				this.bDidDrag = true;
				if (this.downLevelGameObject != null)
				{
					if ((CityScript)this.downLevelGameObject.GetComponent(typeof(CityScript)) != null)
					{
						((CityScript)this.downLevelGameObject.GetComponent(typeof(CityScript))).Up();
					}
					else if ((CountryButton)this.downLevelGameObject.GetComponent(typeof(CountryButton)) != null)
					{
						((CountryButton)this.downLevelGameObject.GetComponent(typeof(CountryButton))).Up();
					}
					else if ((CityLevelsScript)this.downLevelGameObject.GetComponent(typeof(CityLevelsScript)) != null)
					{
						((CityLevelsScript)this.downLevelGameObject.GetComponent(typeof(CityLevelsScript))).Up();
					}
				}
				// Both samples start at the current touch, so lifting the finger before any new
				// sample gives a zero fling.
				this.prePreviousTouchPosition = Input.GetTouch(0).position;
				this.previousTouchPosition = Input.GetTouch(0).position;
				this.MainSpriteDown();
			}
		}
	}
	
	public virtual void MainSpriteDown()
	{
		// StartAccumulateOneTouch fires after 0.04 s and calls this method again, so the start
		// point moves forward on each round while one finger stays down.
		this.startTouchPosition = Input.GetTouch(0).position;
		if (!this.IsInvoking("DraggingMap"))
		{
			this.InvokeRepeating("DraggingMap", 0.055f, 0.055f);
		}
		this.InvokeRepeating("StartAccumulateOneTouch", 0.04f, 0f);
	}
	
	public virtual void StartAccumulateOneTouch()
	{
		if (Input.touchCount == 1)
		{
			this.destination = this.levelCamera.transform.position;
			// The camera moves opposite to the finger, scaled by camMultiplier; for example, a
			// 10-pixel move to the right sets a target 90 units to the left.
			float deltaX = (Input.GetTouch(0).position.x - this.startTouchPosition.x) * CamScroll.camMultiplier;
			this.destination.x = this.destination.x - deltaX;
			float deltaY = (Input.GetTouch(0).position.y - this.startTouchPosition.y) * CamScroll.camMultiplier;
			this.destination.y = this.destination.y - deltaY;
			this.MainSpriteDown();
		}
	}
	
	public virtual void DraggingMap()
	{
		if (Input.touchCount == 1)
		{
			this.prePreviousTouchPosition = this.previousTouchPosition;
			this.previousTouchPosition = Input.GetTouch(0).position;
		}
		else
		{
			// Once the single touch ends, the last sampled motion is turned into a fling target.
			this.CancelInvoke("DraggingMap");
			this.SpeedTheCamera();
		}
	}
	
	public virtual void SpeedTheCamera()
	{
		this.destination = this.levelCamera.transform.position;
		// Example: if the last two samples are 8 pixels apart in x, the target lies 72 units away
		// in the opposite direction.
		float deltaX = (this.previousTouchPosition.x - this.prePreviousTouchPosition.x) * CamScroll.camMultiplier;
		this.destination.x = this.destination.x - deltaX;
		float deltaY = (this.previousTouchPosition.y - this.prePreviousTouchPosition.y) * CamScroll.camMultiplier;
		this.destination.y = this.destination.y - deltaY;
	}
	
	public virtual void PreZoom()
	{
		this.startZoomTouchesDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
		// StartAccumulateTwoTouches calls PreZoom again, so the baseline distance is taken afresh
		// each round while two fingers stay down.
		this.InvokeRepeating("StartAccumulateTwoTouches", 0.05f, 0f);
	}
	
	public virtual void StartAccumulateTwoTouches()
	{
		if (Input.touchCount == 2)
		{
			float touchesDistance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			this.desiredZoom = ((tk2dCamera)this.levelCamera.GetComponent(typeof(tk2dCamera))).zoomScale;
			// Example: at zoomScale 1.0, fingers that spread 20 pixels add 0.6, and the result of
			// 1.6 is clamped to maxZoom, 1.5.
			this.desiredZoom += (touchesDistance - this.startZoomTouchesDistance) * CamScroll.camZoomMultiplier;
			this.desiredZoom = Mathf.Clamp(this.desiredZoom, this.minZoom, this.maxZoom);
			this.PreZoom();
		}
	}
	
	public virtual void ZoomSpeedTheCamera()
	{
	}
	
	public virtual void Main()
	{
	}
}
