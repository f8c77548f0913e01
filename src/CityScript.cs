using System;
using UnityEngine;

[Serializable]
public class CityScript : MonoBehaviour
{
  public bool bIsUnlocked;
  public string downSpriteName;
  public string upSpriteName;
  public string lockedSpriteName;
  internal LevelSelectionScript levelSelectionScript;

  /// <summary>
  /// Without a LevelSelection-tagged object, levelSelectionScript stays null.
  /// </summary>
  public virtual void Start()
  {
    if ((UnityEngine.Object)GameObject.FindGameObjectWithTag("LevelSelection") != (UnityEngine.Object)null)
      levelSelectionScript = (LevelSelectionScript)GameObject.FindGameObjectWithTag("LevelSelection").GetComponent(typeof (LevelSelectionScript));
  }

  public virtual void Down()
  {
    // Stores this object so CamScroll can release it when the press turns into a drag or pinch.
    if ((UnityEngine.Object)GameObject.Find("CamScroll") != (UnityEngine.Object)null && (UnityEngine.Object)((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))) != (UnityEngine.Object)null)
      ((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).downLevelGameObject = gameObject;
    ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(bIsUnlocked ? downSpriteName : lockedSpriteName);
  }

  public virtual void Up()
  {
    ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(bIsUnlocked ? upSpriteName : lockedSpriteName);
  }
}
