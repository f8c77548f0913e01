/*
 * Runs the pre-level screen, which may first show a unit message for the level and then shows the
 * level's details. Start calls PreInit, which goes on only when objects tagged NextLevel and
 * dontdestroy both exist. Begin looks up the current level name in unitMessageLevels; a match sets
 * the message sprite and hides the screen behind the message, and no match calls
 * messageAnimCompleted at once. Enable plays the message animation and routes its end to
 * messageAnimCompleted. Both paths reach Init, which re-shows the screen, sets six unit pictures,
 * fills the stars from PlayerPrefs and spawns the score text.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public partial class PreLevelMain : MonoBehaviour
{
	//the unit spawn locations in
	public GameObject pic1;
	public GameObject pic2;
	public GameObject pic3;
	public GameObject pic4;
	public GameObject pic5;
	public GameObject pic6;
	
	//the unit prefabs to spawn
	public string unit1SpriteName;
	public string unit2SpriteName;
	public string unit3SpriteName;
	public string unit4SpriteName;
	public string unit5SpriteName;
	public string unit6SpriteName;
	public string specialUnit1SpriteName;
	public string specialUnit2SpriteName;
	public string specialUnit3SpriteName;
	public string boss1SpriteName;
	
	//star display for score
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	public string fullStarSpriteName;
		
	//the score numbers spawned to screen
	public GameObject textPrefab;
	public GameObject scoreLoc;

	/// <summary>
	/// Init adds one text object here on each call.
	/// </summary>
	internal List<GameObject> scoreList = new List<GameObject>();
	
	/// <summary>
	/// The index of a level name here selects the unitMessages entry with the same index, so the
	/// two lists must stay in step.
	/// </summary>
	public List<string> unitMessageLevels = new List<string>();
	public GameObject unitMessage;

	public List<UnitMessage> unitMessages = new List<UnitMessage>();
	#region unity3d methods	
	public void Start () {
		PreInit();
	}
	#endregion
	
	#region custom methods
	//--------------------------------------------
	public void Disable()
	{
		// Reaches only children and grandchildren; deeper descendants keep their renderer and
		// collider state.
		foreach(Transform child in transform)
		{
			if(child.renderer != null) 
			{
				child.renderer.enabled = false;
			}
			if(child.collider != null) 
			{
				child.collider.enabled = false;
			}
			foreach(Transform child1 in child.transform)
			{
				if(child1.renderer != null) 
				{
					child1.renderer.enabled = false;
				}
				if(child1.collider != null) 
				{
					child1.collider.enabled = false;
				}
			}
		}
		
		gameObject.renderer.enabled = false;
		// Runs after the child loop, so unitMessage ends up visible even if it is a child of this
		// screen; only its direct children are re-enabled.
		unitMessage.renderer.enabled = true;

		foreach(Transform child in unitMessage.transform)
		{
			if(child.renderer != null) 
			{
				child.renderer.enabled = true;
			}
			if(child.collider != null) 
			{
				child.collider.enabled = true;
			}
		}
	}

	//--------------------------------------------
	public void messageAnimCompleted()
	{
		// Restores only this object's own renderer; Init re-enables the children and skips
		// unitMessage.
		gameObject.renderer.enabled = true;
		if(unitMessage != null)
		{
			unitMessage.renderer.enabled = false;
		
			foreach(Transform child in unitMessage.transform)
			{
				if(child.renderer != null) 
				{
					child.renderer.enabled = false;
				}
				if(child.collider != null) 
				{
					child.collider.enabled = false;
				}
			}
		}
		Init();
	}

	//--------------------------------------------
	public void PreInit()
	{
		if((GameObject.FindGameObjectWithTag("NextLevel") != null) && (GameObject.FindGameObjectWithTag("dontdestroy") != null)) 
		{	
			// Stops any pending repeated invoke of PreInit so that Begin runs once; if either
			// tagged object is missing, this call does nothing.
			CancelInvoke("PreInit");
			Begin();
		}	
	}
	//--------------------------------------------
	public void Begin()
	{	
		// IndexOf returns -1 for an unlisted level name, which sends control straight to
		// messageAnimCompleted.
		int lvIndex = unitMessageLevels.IndexOf(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName);
		if(lvIndex >= 0)
		{
			SetUnitMessage(lvIndex);
			Disable();
		}
		else
		{
			messageAnimCompleted();
		}
	}

	//--------------------------------------------
	//shows the screen's children again, the level's customers, the stars earned and the gold for the next star
	public void Init()
	{
		foreach(Transform child in transform)
		{
			// Skipping unitMessage keeps the message hidden once messageAnimCompleted has turned
			// it off.
			if(child.gameObject == unitMessage) continue;
			if(child.renderer != null) child.renderer.enabled = true;
			if(child.collider != null) child.collider.enabled = true;
			foreach(Transform child1 in child.transform)
			{
				if(child1.renderer != null) child1.renderer.enabled = true;
				if(child1.collider != null) child1.collider.enabled = true;
			}
		}
		
		level obj = (level)GameObject.FindGameObjectWithTag("NextLevel").GetComponent(typeof(level));
		SetUnitPic(pic1, obj.preLevelUnitPicOne);
		SetUnitPic(pic2, obj.preLevelUnitPicTwo);
		SetUnitPic(pic3, obj.preLevelUnitPicThree);
		SetUnitPic(pic4, obj.preLevelUnitPicFour);
		SetUnitPic(pic5, obj.preLevelUnitPicFive);
		SetUnitPic(pic6, obj.preLevelUnitPicSix);
		
		// One full star per saved star; a level never played has none.
		int stars = PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName, 0);
		GameObject[] starObjects = new GameObject[] { star1, star2, star3 };
		// The loop is bounded by both counts, so a saved 5 still fills three stars and a saved 0
		// fills none; stars beyond the count are left as they are.
		for(int i = 0; i < starObjects.Length && i < stars; i++)
			((tk2dSprite)starObjects[i].GetComponent(typeof(tk2dSprite))).SetSprite(fullStarSpriteName);
		
		// Parented to the screen so the number goes with it.
		GameObject textObject = Object.Instantiate(textPrefab, scoreLoc.transform.position, Quaternion.identity) as GameObject;
		// The score text is positioned at scoreLoc but parented to the screen so that it moves
		// with it.
		textObject.transform.parent = transform;
		((tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh))).text = GetScore(scoreLoc.transform).ToString();
		((tk2dTextMesh)textObject.GetComponent(typeof(tk2dTextMesh))).Commit();
		scoreList.Add(textObject);
	}
	
	//--------------------------------------------
	public void SetUnitPic(GameObject pic, EnumUnits eUnit)
	{
		// A pic of none stays hidden.
		pic.renderer.enabled = eUnit != EnumUnits.none;
		// The sprite lookup is skipped for none because that unit's picture stays hidden.
		if(eUnit != EnumUnits.none)
			((tk2dSprite)pic.GetComponent(typeof(tk2dSprite))).SetSprite(EnumUnitToSpriteName(eUnit));
	}
	
	//--------------------------------------------
	public void SetUnitMessage(int index)
	{
		((tk2dSprite)unitMessage.GetComponent(typeof(tk2dSprite))).SetSprite(unitMessages[index].SpriteName);
	}
	
	//--------------------------------------------
	public void Enable()
	{
		((tk2dSpriteAnimator)unitMessage.GetComponent(typeof(tk2dSpriteAnimator))).Play();
		((tk2dSpriteAnimator)unitMessage.GetComponent(typeof(tk2dSpriteAnimator))).AnimationCompleted = (animator, clip) => messageAnimCompleted();
	}
	
	//--------------------------------------------
	//returns the player's score of the current level
	public int GetScore(Transform go)
	{
		level obj = (level)GameObject.FindGameObjectWithTag("NextLevel").GetComponent(typeof(level));

		print("get score");
		// The method returns the gold for the next star. Saved 0, 1 or 2 stars return oneStarGold,
		// twoStarGold or threeStarGold. For example, 1 star returns twoStarGold.
		if (PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName))
		{	
			print("PlayerPrefs.GetInt" + PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName));
			
			int scoreStars = PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName);	
			if(scoreStars == 0)
			{
				return obj.oneStarGold;	
			}
			if(scoreStars == 1)
			{
				return obj.twoStarGold;	
			}
			if(scoreStars == 2)
			{
				return obj.threeStarGold;	
			}
			
			if(scoreStars == 3)
			{	
				print("getint" + " " + PlayerPrefs.HasKey(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score") + " " + PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score"));
				// With all three stars, it returns the value saved under the level name plus
				// "Score"; a missing key gives 0.
				return PlayerPrefs.GetInt(((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof(NextLevel))).levelName + "Score");	
			}
		}
		else
		{
			// A level with no saved entry needs gold for its first star.
			return obj.oneStarGold;
		}
		// This is reached only for saved star values outside 0 to 3, such as 4 or -1.
		return 0;
	}
	
	//--------------------------------------------
	//returns the unit's assigned string corresponding to the 2D Sprite Texture Atlas, based on the EnumUnits argument
	public string EnumUnitToSpriteName(EnumUnits eUnit)
	{
		print("eUnit=" + eUnit);
		// Both none and any unlisted value give an empty sprite name.
		switch(eUnit)
		{
		case EnumUnits.none:
			return string.Empty;
		case EnumUnits.Unit1:
			return unit1SpriteName;
		case EnumUnits.Unit2:
			return unit2SpriteName;
		case EnumUnits.Unit3:
			return unit3SpriteName;
		case EnumUnits.Unit4:
			return unit4SpriteName;
		case EnumUnits.Unit5:
			return unit5SpriteName;
		case EnumUnits.Unit6:
			print("unit6 pic");
			return unit6SpriteName;
		case EnumUnits.Boss1:
			return boss1SpriteName;
		case EnumUnits.SpecialUnit1:
			return specialUnit1SpriteName;
		case EnumUnits.SpecialUnit2:
			return specialUnit2SpriteName;
		case EnumUnits.SpecialUnit3:
			return specialUnit3SpriteName;
		default:
			return string.Empty;
		}
	}
	#endregion
}
