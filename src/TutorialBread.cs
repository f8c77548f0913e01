/*
 * Flies a thrown bread in a straight line for a limited time. When it hits a customer, it acts on
 * its bread type. Update drives the flight until lifeSpan runs out, then counts the bread as lost
 * on the MainScript object and destroys it. DestoryIt hands off to InitBreadType, which destroys
 * normal bread or adds chain or splash behaviour on the same object.
 */
using UnityEngine;


[System.Serializable]
public class TutorialBread : MonoBehaviour 
{
	float	lifeSpan=1.5f;
	Vector3 direction;
	public int speed=700;
	public EBreadType type;
	
	public virtual void init(string tag, Vector3 newDirection, EBreadType newType)
	{
		// The tag names the kind of bread; tutorial customers take any kind.
		gameObject.tag = tag;
		((tk2dSprite)gameObject.GetComponent(typeof(tk2dSprite))).SetSprite(TypeTagToSpriteBread(tag));
		direction = newDirection;
		type = newType;
	}
	
	public virtual void Rotate() {
		
	}
	
	public virtual void Update()
	{
		lifeSpan-=Time.deltaTime;
		if(lifeSpan<=0)
		{
		
			if(GameObject.FindGameObjectWithTag("MainScript")!=null)
				((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof(MainScript))).outOfSceneBreads++;
			Destroy(gameObject);
		}
		else
		{
			Rotate();
			// Velocity is reset every frame to direction scaled by speed; a unit direction at
			// speed 700 moves 700 units per second.
			rigidbody.velocity=direction*speed;
		}
	}
	
	public virtual string TypeTagToSpriteBread(string typeTag)
	{
		switch(typeTag)
		{
			case "cake1":
				return "Bread1";
			case "cake2":
				return "Bread2";
			case "cake3":
				return "Bread3";
			case "cake4":
				return "Bread4";
			default:
				break;
		}
		return string.Empty;
	}
	
	public virtual void DestoryIt(GameObject touchedUnit)
	{
		InitBreadType(touchedUnit);
	}
		
	public virtual void InitBreadType(GameObject touchedUnit)
	{
		switch(type)
		{
			case EBreadType.Normal:
				Destroy(gameObject);
				break;
			case EBreadType.Chain:
				if(touchedUnit!=null)
				{
					{
						// Only this component is removed, so the GameObject lives on to carry the
						// chain.
						Destroy(this);
						gameObject.AddComponent(typeof(TutorialChainBread));
						((TutorialChainBread)gameObject.GetComponent(typeof(TutorialChainBread))).BeginChain(touchedUnit);
					}
				}
				break;
			case EBreadType.Splash:
				gameObject.AddComponent(typeof(TutorialSplashBreadMain));			
				if((TutorialSplashBreadMain)gameObject.GetComponent(typeof(TutorialSplashBreadMain))!=null)
				{
					((TutorialSplashBreadMain)gameObject.GetComponent(typeof(TutorialSplashBreadMain))).Splash(touchedUnit);				
				}
				else
				{
					Destroy(gameObject);
				}
				break;
			default:
				break;
		}
	}
	
	public virtual void Main(){
	}
}
