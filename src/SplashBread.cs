using System;
using UnityEngine;

/// <summary>
/// One flying piece of a splash bread: it flies to its customer and feeds it one bread.
/// </summary>
[Serializable]
public class SplashBread : MonoBehaviour
{
    public Vector3 destination;
    public int speed = 700;
    public GameObject destinationActor;

    public virtual void Update()
    {
        if (destinationActor != null)
            destination = destinationActor.transform.position;
        destination.z = transform.position.z;
        if ((destination - transform.position).magnitude >= 15)
            rigidbody.velocity = (destination - transform.position).normalized * speed;
        else
        {
            // unit covers SpecialUnit too.
            if (destinationActor != null && ((unit)destinationActor.GetComponent(typeof(unit))).neededBreadAmount > 0)
                ((unit)destinationActor.GetComponent(typeof(unit))).BreadReceived(1, tag);
            Destroy(gameObject);
        }
    }

    public virtual void Init(GameObject destActor)
    {
        // The copy must not splash again nor be flown as plain bread.
        Destroy((SplashBreadMain)gameObject.GetComponent(typeof(SplashBreadMain)));
        if ((Bread)gameObject.GetComponent(typeof(Bread)) != null)
            Destroy((Bread)gameObject.GetComponent(typeof(Bread)));
        destinationActor = destActor;
        destination = destinationActor.transform.position;
    }
}
