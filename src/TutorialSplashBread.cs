/*
 * Flies a bread piece straight at a target unit each frame. Once the piece is within 15 units, it
 * hands that unit one bread if the unit still needs some, then destroys itself. Init must run on
 * each clone first: it strips the splash-spawner component and fixes the target point.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialSplashBread : MonoBehaviour
{
    public Vector3 destination;
    public int speed;
    public GameObject destinationActor;
    public string bread1Sprite;
    public string bread2Sprite;
    public string bread3Sprite;
    public string bread4Sprite;
    public TutorialSplashBread()
    {
        speed = 700;
    }

    public virtual void Rotate()
    {
    }

    public virtual void Update()
    {
        Rotate();
        // Velocity is reset every frame to speed units per second toward destination (700 by
        // default), and only this distance check ends the flight.
        if (Mathf.Abs((destination - gameObject.transform.position).magnitude) >= 15)
            rigidbody.velocity = (destination - gameObject.transform.position).normalized * speed;
        else
        {
            // A unit whose neededBreadAmount is 0 or less gets nothing, but the piece is still
            // destroyed. The piece passes its own tag, which tells the unit what kind of bread
            // arrived.
            if (destinationActor != null && (TutorialUnit)destinationActor.GetComponent(typeof(TutorialUnit)) != null && ((TutorialUnit)destinationActor.GetComponent(typeof(TutorialUnit))).neededBreadAmount > 0)
                ((TutorialUnit)destinationActor.GetComponent(typeof(TutorialUnit))).BreadReceived(1, tag);
            DestoryIt();
        }
    }

    public virtual void Init(GameObject destActor)
    {
        Destroy((TutorialSplashBreadMain)gameObject.GetComponent(typeof(TutorialSplashBreadMain)));
        // A null target destroys the piece at once, without any flight.
        if (destActor != null)
        {
            destinationActor = destActor;
            destination = destinationActor.transform.position;
            // The aim point sits 75 above the unit, at z -6.
            destination.z = -6;
            destination.y += 75;
        }
        else
            DestoryIt();
    }

    public virtual void DestoryIt()
    {
        Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
