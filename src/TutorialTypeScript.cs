/*
 * Drives one tile of a swap-to-match board in the tutorial. OnMouseDown starts polling
 * DraggingType, which waits until the pointer moves far enough in an allowed direction. It then
 * sends this tile and its neighbour toward each other's cells and flags the main script as finding
 * a match. Update moves the tile toward destination; on arrival after a drag, it asks the main
 * script for a match at the two cells and sends both tiles back if there is none. DestroyIt hides
 * a tile, and Init brings it back with a new tag and sprite.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialTypeScript : MonoBehaviour
{
    internal float defaultSpeed;
    public string breadTag;
    internal float speed;
    public bool bAllowLeft;
    public bool bAllowRight;
    public bool bAllowUp;
    public bool bAllowDown;
    internal Vector2 currentGreed;
    /// <summary>
    /// A zero vector means no target, and Update then leaves the rigidbody alone.
    /// </summary>
    internal Vector3 destination;
    /// <summary>
    /// Must be set before SetGreed, Update or OnMouseDown run, since nothing in this class assigns
    /// it.
    /// </summary>
    internal TutorialMainScript main;
    internal Vector3 StartDragMouseLocation;
    /// <summary>
    /// Cell of the neighbour this tile was swapped with. Update reads it back to check the match
    /// and to undo a failed swap.
    /// </summary>
    internal Vector2 matchCheckTypeGreed;
    internal bool bIsDragging;
    internal float verticalSwapOffset;
    internal float horizontalSwapOffset;
    public TutorialTypeScript()
    {
        defaultSpeed = 300;
        verticalSwapOffset = 10;
        horizontalSwapOffset = 10;
    }

    public virtual void Start()
    {
        speed = defaultSpeed;
        // Scales the drag threshold with screen width: 20 pixels at a width of 640, 40 at 1280.
        verticalSwapOffset = Screen.width * 20f / 640f;
        horizontalSwapOffset = Screen.width * 20f / 640f;
    }

    /// <summary>
    /// Only hides the tile and disables its collider, so Init can reuse the same object.
    /// </summary>
    public virtual void DestroyIt(int i)
    {
        gameObject.renderer.enabled = false;
        gameObject.collider.enabled = false;
    }

    /// <summary>
    /// Re-initialises a hidden tile in place: that tag and the sprite of the typePrefabs entry with
    /// that tag, shown and tappable again, at greed.
    /// </summary>
    public virtual void Init(string tag, Vector2 greed)
    {
        gameObject.tag = tag;
        ((tk2dSprite)GetComponent(typeof(tk2dSprite))).SetSprite(((tk2dSprite)main.typePrefabs[main.getPrefabIndex(main.typePrefabs, tag)].GetComponent(typeof(tk2dSprite))).spriteName);
        gameObject.renderer.enabled = true;
        gameObject.collider.enabled = true;
        SetGreed(greed);
    }

    public virtual void SetGreed(Vector2 newGreed)
    {
        // Only SetGreed writes currentGreed, so a swap leaves it at the tile's old cell, which is
        // what lets Update send a failed swap back.
        currentGreed = newGreed;
        gameObject.transform.position = main.GreedToWorldPositionTypes(currentGreed);
        destination = gameObject.transform.position;
    }

    public virtual void Update()
    {
        // Dividing the offset by distance/speed gives a velocity of exactly speed toward the
        // target, e.g. 300 units per second. When paused, speed 0 makes that divisor infinite, so
        // the velocity comes out zero.
        if (destination != new Vector3(0, 0, 0))
            if (Mathf.Abs((destination - gameObject.transform.position).magnitude) < 8)
            {
                transform.position = destination;
                rigidbody.velocity = new Vector3(0, 0, 0);
                // Only the tile that started the drag has bIsDragging set, so the match check runs
                // once per swap, not once per tile.
                if (bIsDragging)
                {
                    bIsDragging = false;
                    if (!main.FindMatchAt(currentGreed, matchCheckTypeGreed))
                    {
                        // With no match, this tile returns to its own cell and the neighbour
                        // returns to matchCheckTypeGreed. On that return trip bIsDragging is
                        // already false, so the arrival just clears destination.
                        destination = main.GreedToWorldPositionTypes(currentGreed);
                        ((TutorialTypeScript)main.types[(int)matchCheckTypeGreed.x, (int)matchCheckTypeGreed.y].GetComponent(typeof(TutorialTypeScript))).destination = main.GreedToWorldPositionTypes(matchCheckTypeGreed);
                    }
                }
                else
                    destination = new Vector3(0, 0, 0);
            }
            else
                rigidbody.velocity = (destination - transform.position) / ((destination - transform.position).magnitude / speed);
    }

    public virtual void OnMouseDown()
    {
        // A new drag starts only when the main script allows matching, no match check is running,
        // and this tile is not already mid-swap.
        if (main.bCanFindMatch && !main.bIsFindingMatch && !bIsDragging)
        {
            StartDragMouseLocation = Input.mousePosition;
            // Polls DraggingType every 0.01 seconds, starting now, until a swap is made or the
            // button is released.
            InvokeRepeating("DraggingType", 0, 0.01f);
        }
    }

    public virtual void DraggingType()
    {
        // Directions are tried left, right, up, then down. The first one that is allowed, stays
        // inside the board and has moved past the threshold wins. Left and right step y, up and
        // down step x, and moving up on screen means x minus 1. With a 20-pixel threshold, moving
        // from x 300 to 275 picks left when y is above 0. Releasing the button stops polling with
        // no swap.
        if (Input.GetButton("Fire1"))
        {
            if (bAllowLeft && currentGreed.y > 0 && Input.mousePosition.x - StartDragMouseLocation.x < -horizontalSwapOffset)
            {
                bIsDragging = true;
                ((TutorialTypeScript)main.types[(int)currentGreed.x, (int)(currentGreed.y - 1)].GetComponent(typeof(TutorialTypeScript))).destination = main.GreedToWorldPositionTypes(currentGreed);
                destination = main.GreedToWorldPositionTypes(new Vector2(currentGreed.x, currentGreed.y - 1));
                matchCheckTypeGreed = new Vector2(currentGreed.x, currentGreed.y - 1);
                // While this stays true, OnMouseDown starts no new drag on any tile that shares
                // this main script.
                main.bIsFindingMatch = true;
                CancelInvoke("DraggingType");
            }
            else if (bAllowRight && currentGreed.y < main.tedadSotoonhaTypeha - 1 && Input.mousePosition.x - StartDragMouseLocation.x > horizontalSwapOffset)
            {
                bIsDragging = true;
                ((TutorialTypeScript)main.types[(int)currentGreed.x, (int)(currentGreed.y + 1)].GetComponent(typeof(TutorialTypeScript))).destination = main.GreedToWorldPositionTypes(currentGreed);
                destination = main.GreedToWorldPositionTypes(new Vector2(currentGreed.x, currentGreed.y + 1));
                matchCheckTypeGreed = new Vector2(currentGreed.x, currentGreed.y + 1);
                main.bIsFindingMatch = true;
                CancelInvoke("DraggingType");
            }
            else if (bAllowUp && currentGreed.x > 0 && Input.mousePosition.y - StartDragMouseLocation.y > verticalSwapOffset)
            {
                bIsDragging = true;
                ((TutorialTypeScript)main.types[(int)(currentGreed.x - 1), (int)currentGreed.y].GetComponent(typeof(TutorialTypeScript))).destination = main.GreedToWorldPositionTypes(currentGreed);
                destination = main.GreedToWorldPositionTypes(new Vector2(currentGreed.x - 1, currentGreed.y));
                matchCheckTypeGreed = new Vector2(currentGreed.x - 1, currentGreed.y);
                main.bIsFindingMatch = true;
                CancelInvoke("DraggingType");
            }
            else if (bAllowDown && currentGreed.x < main.tedadSatrhaTypeha - 1 && Input.mousePosition.y - StartDragMouseLocation.y < -verticalSwapOffset)
            {
                bIsDragging = true;
                ((TutorialTypeScript)main.types[(int)(currentGreed.x + 1), (int)currentGreed.y].GetComponent(typeof(TutorialTypeScript))).destination = main.GreedToWorldPositionTypes(currentGreed);
                destination = main.GreedToWorldPositionTypes(new Vector2(currentGreed.x + 1, currentGreed.y));
                matchCheckTypeGreed = new Vector2(currentGreed.x + 1, currentGreed.y);
                main.bIsFindingMatch = true;
                CancelInvoke("DraggingType");
            }
        }
        else
            CancelInvoke("DraggingType");
    }

    public virtual void Pause()
    {
        // Zero speed halts the tile through Update's velocity formula. UnPause restores
        // defaultSpeed, not whatever speed was set before the pause.
        speed = 0;
    }

    public virtual void UnPause()
    {
        speed = defaultSpeed;
    }

    public virtual void Main()
    {
    }
}
