using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public partial class CityLevelsScript : MonoBehaviour
{
  public GameObject levelCamera;
  public Vector3 loadingCameraLoc;
  public string nextMainLevelName;
  public string levelName;
  public int levelIndex;
  public Vector3 camPos = new Vector3(0, 153, -756);
  internal string currentDownSprite;
  internal string currentUpSprite;
  public LevelSituation levelSituation;
  public bool bIsBoss;
  public int stars;
  public GameObject previousLevel;
  internal CityLevelsMainScript cityLevelsMainScript;

  public virtual void Begin()
  {
    // Keeps stars within 0..3 so it matches the zero to three star sprite sets.
    stars = Mathf.Clamp(stars, 0, 3);
    // Without a LevelSelection object, cityLevelsMainScript stays null.
    if ((UnityEngine.Object)GameObject.FindGameObjectWithTag("LevelSelection") != (UnityEngine.Object)null)
      cityLevelsMainScript = (CityLevelsMainScript)GameObject.FindGameObjectWithTag("LevelSelection").GetComponent(typeof (CityLevelsMainScript));
    SetLevelSituation();
    SetSprites();
  }

  public virtual void SetLevelSituation()
  {
    // A saved value of 0 means Lost and any other value means Won. The saved value also becomes
    // the star count, which is not clamped again, so for example a saved 5 gives stars = 5.
    if (PlayerPrefs.HasKey(levelName))
    {
      if (PlayerPrefs.GetInt(levelName) == 0)
        levelSituation = LevelSituation.Lost;
      else
        levelSituation = LevelSituation.Won;
      stars = PlayerPrefs.GetInt(levelName);
    }
    else if ((UnityEngine.Object)previousLevel == (UnityEngine.Object)null)
    {
      levelSituation = LevelSituation.Ready;
      levelCamera.transform.position = camPos;
    }
    else if (((CityLevelsScript)previousLevel.GetComponent(typeof (CityLevelsScript))).levelSituation == LevelSituation.Won)
    {
      levelSituation = LevelSituation.Ready;
      levelCamera.transform.position = camPos;
    }
    else
      levelSituation = LevelSituation.Locked;
  }
}
