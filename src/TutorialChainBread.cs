using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public partial class TutorialChainBread : MonoBehaviour {

	public int chainLength = 4;
	
	TutorialMainScript mainScript;
	
	public object bAllowRepeatedUnit;
	
	List<GameObject> unitsRecieved = new List<GameObject>(); //the destActors stored in this list

	int speed = 500;
	GameObject currentDestActor;
	Vector3 destination;
	Vector3 direction;

	public virtual void  BeginChain ( GameObject lastGO   ){
		// Disabled so the hopping bread raises no further hits.
		collider.enabled=false;
		unitsRecieved.Add(lastGO);
		// The upper bound is chainLength itself, so this only lifts a negative value to zero.
		chainLength = Mathf.Clamp(chainLength, 0, chainLength);
		if(GameObject.FindGameObjectWithTag("TutorialMainScript")!=null)
			mainScript = (TutorialMainScript)GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent(typeof(TutorialMainScript));
		// The first customer uses one link. With 4, BeginChain leaves 3, and arrivals bring it to
		// 2, 1, then 0, when the object is destroyed.
		chainLength--;
		if(chainLength>0){
			findARandomUnit();
		}
		else
			Destroy(gameObject);
	}	
		
		public virtual void Rotate() {			
		}
		
		public virtual void RecievedBread(){
				chainLength--;
				if(currentDestActor!=null)
				{
					// A target without TutorialUnit gets no bread but is still recorded.
					if((TutorialUnit)currentDestActor.GetComponent(typeof(TutorialUnit))!=null)
						((TutorialUnit)currentDestActor.GetComponent(typeof(TutorialUnit))).BreadReceived(1,transform.tag);
					unitsRecieved.Add(currentDestActor);
				}
				
				if(chainLength>0){
					findARandomUnit();
				}
				else{
					//done with chain method
					Destroy(gameObject);
				}
		}
	
	/// <summary>
	/// Picks a random customer still standing that this bread has not fed yet and flies to it; with
	/// none left the bread is destroyed.
	/// </summary>
	public virtual void findARandomUnit(){
		List<GameObject> candidates = new List<GameObject>();
		if(mainScript!=null)
			for(int i=0;i<mainScript.tedadSatrhaUnitha;i++)
				for(int x=0;x<mainScript.tedadSotoonhaUnitha;x++)
					if(mainScript.units[i,x]!=null && !unitsRecieved.Contains(mainScript.units[i,x]) && !candidates.Contains(mainScript.units[i,x]))
						candidates.Add(mainScript.units[i,x]);
		if(candidates.Count==0){
			currentDestActor=null;
			Destroy(gameObject);
		}
		else{
			currentDestActor=candidates[UnityEngine.Random.Range(0,candidates.Count)];
			destination=currentDestActor.transform.position;
		}
	}
	
	public virtual void Update(){
		// The target is followed while it stands; once it is gone the bread ends its flight where it
		// last was. Within 15 units it has arrived.
		if(currentDestActor!=null)
			destination=currentDestActor.transform.position;
		direction=destination-transform.position;
		direction.z=0;
		Rotate();
		if(direction.magnitude>=15)
			rigidbody.velocity=direction.normalized*speed;
		else{
			rigidbody.velocity=Vector3.zero;
			RecievedBread();
		}
	}
	
	public virtual void Main() {
	}
}
