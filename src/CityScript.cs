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
}
