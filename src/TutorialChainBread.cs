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
	
	public virtual void Main() {
	}
}
