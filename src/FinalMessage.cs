/*
 * Shows a final message. It pulls MainScript's disabler forward to z -35, creates the message
 * prefab at finalMessageLoc, and enables this object's collider after 0.2 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class FinalMessage : MonoBehaviour
{
	
	public GameObject finalMessagePrefab;
	public Vector3 finalMessageLoc;
	internal int stage;
	
	public FinalMessage()
	{
	}
	
	public virtual void InitFinalMesssage()
	{
		if (GameObject.FindGameObjectWithTag("MainScript") != null)
		{
			int depth = -35;
			// The disabler is moved only when a MainScript object exists; the message is created
			// either way.
			Vector3 vector = ((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).disablere.transform.position;
			vector.z = depth;
			((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).disablere.transform.position = vector;
		}
		UnityEngine.Object.Instantiate(this.finalMessagePrefab, this.finalMessageLoc, Quaternion.identity);
		this.InvokeRepeating("SetCollision", 0.2f, 0f);
	}
	
	public virtual void SetCollision()
	{
		// The collider is turned on only now, so the tap that opened the message does not reach it.
		this.gameObject.collider.enabled = true;
	}
	
	public virtual void Main()
	{
	}
}
