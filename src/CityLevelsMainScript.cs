/*
 * Holds the shared settings of a city's level map: the level camera, the loading animation, and
 * the sprite names for each level state and star count, with a separate set for boss levels. On
 * Start it calls Begin on each CityLevelsScript in cities. Those scripts read their sprite names
 * from here when choosing their look, and CityLevelsScript.Click reaches loadingAnim through this
 * object.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CityLevelsMainScript : MonoBehaviour
{
  public GameObject levelCamera;
  public System.Collections.Generic.List<GameObject> cities = new System.Collections.Generic.List<GameObject>();
  public string readyCityDownSprite;
  public string readyCityUpSprite;
  public string lockedCityUpSprite;
  public string lockedCityDownSprite;
  public string zeroStarCityUpSprite;
  public string zeroStarCityDownSprite;
  public string oneStarCityUpSprite;
  public string oneStarCityDownSprite;
  public string twoStarCityDownSprite;
  public string twoStarCityUpSprite;
  public string threeStarCityDownSprite;
  public string threeStarCityUpSprite;
  public string readyBossCityDownSprite;
  public string readyBossCityUpSprite;
  public string lockedBossCityDownSprite;
  public string lockedBossCityUpSprite;
  public string zeroStarBossCityUpSprite;
  public string zeroStarBossCityDownSprite;
  public string oneStarBossCityUpSprite;
  public string oneStarBossCityDownSprite;
  public string twoStarBossCityUpSprite;
  public string twoStarBossCityDownSprite;
  public string threeStarBossCityUpSprite;
  public string threeStarBossCityDownSprite;
  internal GameObject selectedCountry;
  public Vector3 loadingCamLoc;
  public GameObject IOPrefab;
  internal bool bCanPanCam;
  public GameObject loadingAnim;
  internal float defaultBackX;
  internal float defaultBackY;
  internal Vector3 defaultBackScale;
  public float camScale;

  public CityLevelsMainScript()
  {
    bCanPanCam = true;
  }

  public virtual void Start()
  {
    // In list order, so each level reads the situation of the one before it.
    foreach (GameObject city in cities)
      ((CityLevelsScript)city.GetComponent(typeof (CityLevelsScript))).Begin();
  }

  public virtual void MainSpriteDown()
  {
  }

  /// <summary>
  /// levelCamera must carry a tk2dCamera; the value is written straight to its zoomScale with no
  /// range check.
  /// </summary>
  public virtual void SetCamScale(float newScale)
  {
    ((tk2dCamera)levelCamera.GetComponent(typeof (tk2dCamera))).zoomScale = newScale;
  }
}
