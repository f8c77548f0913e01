/*
 * Holds the handlers that the level's UI buttons call. Each handler either forwards to a component
 * on an assigned object (the shutters or PreLevelMain), to the cached MainScript, or loads another
 * scene. Several handlers are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Button : MonoBehaviour
{
	
	public GameObject kerkere;
	internal bool restart;
	internal string draggingItemTag;
	internal MainScript main;
	public GameObject textGameObject;
	public string buttonText;
	internal string pauseButtonUnpauseText = "Pause";
	public string downSpriteName;
	public string upSpriteName;
	public GameObject sendMessageTo;
	
	public virtual void Start()
	{
		if (GameObject.FindGameObjectWithTag("MainScript") != null)
		{
			// The MainScript is cached once here; FastWavePressed uses this cached reference.
			this.main = (MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript));
		}
	}
	
	public virtual void FastWavePressed()
	{
		// Sale runs only while a MainScript object still exists in the scene.
		if (GameObject.FindGameObjectWithTag("MainScript") != null)
		{
			this.main.Sale();
		}
	}
	
	public virtual void BackToLevelSelection()
	{
		// A level left while paused would keep the map frozen.
		Time.timeScale = 1f;
		Application.LoadLevel("TehranLevels");
	}
	
	public virtual void EndGameControllerDown()
	{
	}
	
	public virtual void BottomKerkereButtonDown()
	{
		((BottomKerkere)this.kerkere.GetComponent(typeof(BottomKerkere))).ResourceKerkereButtonDown();
	}
	
	public virtual void TopKerkereButtonKerkereDown()
	{
		((TopKerkere)this.kerkere.GetComponent(typeof(TopKerkere))).GamePauseButtonDown();
	}
	
	public virtual void NewsPaperDown()
	{
	}
	
	public virtual void ResourceOneDown()
	{
	}
	
	public virtual void StartDragging()
	{
	}
	
	public virtual void EndDrag()
	{
	}
	
	public virtual void UnitMessage()
	{
		((PreLevelMain)this.sendMessageTo.GetComponent(typeof(PreLevelMain))).Enable();
	}
	
	public virtual void Main()
	{
	}
}
