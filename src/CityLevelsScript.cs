/*
 * Drives one level button on a city's level map. Begin is called by CityLevelsMainScript in list
 * order. It clamps stars and finds the main script by the LevelSelection tag. It then works out
 * from PlayerPrefs and the previous level whether the level is won, lost, ready or locked, and
 * picks matching up and down sprite names from the main script. Down registers the press with
 * CamScroll and shows the pressed sprite. Click restores the resting sprite; for an unlocked level
 * that was tapped rather than dragged, it records the level in NextLevel and starts the loading
 * animation toward nextMainLevelName.
 */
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
  /// <summary>
  /// Where the level camera goes when this level becomes ready; with several ready levels, the
  /// camera ends at the last one Begin reaches.
  /// </summary>
  public Vector3 camPos = new Vector3(0, 153, -756);
  internal string currentDownSprite;
  internal string currentUpSprite;
  public LevelSituation levelSituation;
  public bool bIsBoss;
  public int stars;
  /// <summary>
  /// Null marks a level with no predecessor, which is always at least ready. Otherwise the object
  /// must carry a CityLevelsScript whose Begin has already run.
  /// </summary>
  public GameObject previousLevel;
  internal CityLevelsMainScript cityLevelsMainScript;

  public virtual void Begin()
  {
    stars = Mathf.Clamp(stars, 0, 3);
    if (GameObject.FindGameObjectWithTag("LevelSelection") != null)
      cityLevelsMainScript = (CityLevelsMainScript)GameObject.FindGameObjectWithTag("LevelSelection").GetComponent(typeof (CityLevelsMainScript));
    SetLevelSituation();
    SetSprites();
  }

  public virtual void SetLevelSituation()
  {
    // PlayerPrefs stores the star count under the level name: 0 means lost and any other value
    // means won. That value replaces stars after the clamp, so a saved 5 gives Won with stars 5.
    if (PlayerPrefs.HasKey(levelName))
    {
      if (PlayerPrefs.GetInt(levelName) == 0)
        levelSituation = LevelSituation.Lost;
      else
        levelSituation = LevelSituation.Won;
      stars = PlayerPrefs.GetInt(levelName);
    }
    else if (previousLevel == null)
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

  public virtual void SetSprites()
  {
    // The sprite names come from the main script found in Begin, so a LevelSelection-tagged object
    // must exist.
    CityLevelsMainScript m = cityLevelsMainScript;
    if (levelSituation == LevelSituation.Locked)
    {
      currentUpSprite = bIsBoss ? m.lockedBossCityUpSprite : m.lockedCityUpSprite;
      currentDownSprite = bIsBoss ? m.lockedBossCityDownSprite : m.lockedCityDownSprite;
    }
    else if (levelSituation == LevelSituation.Ready)
    {
      currentUpSprite = bIsBoss ? m.readyBossCityUpSprite : m.readyCityUpSprite;
      currentDownSprite = bIsBoss ? m.readyBossCityDownSprite : m.readyCityDownSprite;
    }
    // A won or lost level shows its stars; a saved count above 3 shows three.
    else if (stars >= 3)
    {
      currentUpSprite = bIsBoss ? m.threeStarBossCityUpSprite : m.threeStarCityUpSprite;
      currentDownSprite = bIsBoss ? m.threeStarBossCityDownSprite : m.threeStarCityDownSprite;
    }
    else if (stars == 2)
    {
      currentUpSprite = bIsBoss ? m.twoStarBossCityUpSprite : m.twoStarCityUpSprite;
      currentDownSprite = bIsBoss ? m.twoStarBossCityDownSprite : m.twoStarCityDownSprite;
    }
    else if (stars == 1)
    {
      currentUpSprite = bIsBoss ? m.oneStarBossCityUpSprite : m.oneStarCityUpSprite;
      currentDownSprite = bIsBoss ? m.oneStarBossCityDownSprite : m.oneStarCityDownSprite;
    }
    else
    {
      currentUpSprite = bIsBoss ? m.zeroStarBossCityUpSprite : m.zeroStarCityUpSprite;
      currentDownSprite = bIsBoss ? m.zeroStarBossCityDownSprite : m.zeroStarCityDownSprite;
    }
    // Shows the resting sprite right away; Down later swaps in the pressed one.
    Up();
  }

  public virtual void Down()
  {
    // Stores this object so CamScroll can release it when the press turns into a drag or pinch.
    if (GameObject.Find("CamScroll") != null && (CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll)) != null)
      ((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).downLevelGameObject = gameObject;
    ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(currentDownSprite);
  }

  public virtual void Up()
  {
    ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(currentUpSprite);
  }

  public virtual void Click()
  {
    Up();
    // A release counts as a tap only when CamScroll reports no drag. Level data objects outlive
    // their level, so the ones left by an earlier level go before the chosen one is loaded.
    if (levelSituation != LevelSituation.Locked && !((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).bDidDrag)
    {
      foreach (GameObject oldLevel in GameObject.FindGameObjectsWithTag("NextLevel"))
        UnityEngine.Object.Destroy(oldLevel);
      ((NextLevel)GameObject.FindGameObjectWithTag("dontdestroy").GetComponent(typeof (NextLevel))).SetNextLevel(levelName);
      ((Loading)cityLevelsMainScript.loadingAnim.GetComponent(typeof (Loading))).StartAnim(nextMainLevelName);
    }
  }
}
