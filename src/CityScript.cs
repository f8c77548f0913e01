using System;
using UnityEngine;

[Serializable]
public class CityScript : MonoBehaviour
{
  public bool bIsUnlocked;
  public string downSpriteName;
  public string upSpriteName;
  public string lockedSpriteName;
  /// <summary>
  /// The scene of this city's level map, opened by a tap on the city.
  /// </summary>
  public string cityLevelsName;
  internal LevelSelectionScript levelSelectionScript;

  /// <summary>
  /// Without a LevelSelection-tagged object, levelSelectionScript stays null.
  /// </summary>
  public virtual void Start()
  {
    if (GameObject.FindGameObjectWithTag("LevelSelection") != null)
      levelSelectionScript = (LevelSelectionScript)GameObject.FindGameObjectWithTag("LevelSelection").GetComponent(typeof (LevelSelectionScript));
    // MainScript.WonTheMatch saves a reached city's name under its own name.
    if (PlayerPrefs.GetString(name) == name)
    {
      bIsUnlocked = true;
      Up();
    }
  }

  public virtual void Down()
  {
    // Stores this object so CamScroll can release it when the press turns into a drag or pinch.
    if (GameObject.Find("CamScroll") != null && (CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll)) != null)
      ((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).downLevelGameObject = gameObject;
    ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(bIsUnlocked ? downSpriteName : lockedSpriteName);
  }

  public virtual void Up()
  {
    ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(bIsUnlocked ? upSpriteName : lockedSpriteName);
  }

  public virtual void Click()
  {
    Up();
    // A release counts as a tap only when CamScroll reports no drag.
    if (bIsUnlocked && !((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).bDidDrag)
      Application.LoadLevel(cityLevelsName);
  }
}
