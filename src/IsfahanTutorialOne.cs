using System;
using UnityEngine;

[Serializable]
public class IsfahanTutorialOne : MonoBehaviour
{
	
	internal MainScript mainScript;
	public GameObject sale;
	/// <summary>
	/// Holds tutorial step progress.
	/// </summary>
	internal int stage;
	
	public IsfahanTutorialOne()
	{
	}
	
	/// <summary>
	/// Shows the intro message in front of the disabler; the level waits for a tap on it.
	/// </summary>
	public virtual void Begin()
	{
		this.mainScript = (MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript));
		this.stage = 1;
		base.transform.position = new Vector3(this.mainScript.levelCameraPosition.x, this.mainScript.levelCameraPosition.y, this.mainScript.disablere.transform.position.z - 5f);
	}
	
	/// <summary>
	/// A tap on the message closes it and starts the level's customers.
	/// </summary>
	public virtual void Touched()
	{
		if (this.stage == 1)
		{
			this.stage = 2;
			this.mainScript.disablere.renderer.enabled = false;
			this.mainScript.disablere.collider.enabled = false;
			UnityEngine.Object.Destroy(base.gameObject);
			this.mainScript.InitAssets();
		}
	}
	
	public virtual void Main()
	{
	}
}
