using System;
using UnityEngine;

[Serializable]
public class CountryButton : MonoBehaviour
{
  /// <summary>
  /// The city objects that belong to this country.
  /// </summary>
  public System.Collections.Generic.List<GameObject> cities = new System.Collections.Generic.List<GameObject>();
  internal LevelSelectionScript levelSelectionScript;
  /// <summary>
  /// Sprite indices for the button's up and down states.
  /// </summary>
  public int upIndex;
  public int downIndex;
  public bool bIsUnlocked;
  public string lockedSprite;
  public Vector3 camPos;

  public virtual void Start()
  {
    if (GameObject.FindGameObjectWithTag("LevelSelection") != null)
      levelSelectionScript = (LevelSelectionScript)GameObject.FindGameObjectWithTag("LevelSelection").GetComponent(typeof (LevelSelectionScript));
  }

  public virtual void Down()
  {
    // Stores this object so CamScroll can release it when the press turns into a drag or pinch.
    if (GameObject.Find("CamScroll") != null && (CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll)) != null)
      ((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).downLevelGameObject = gameObject;
    if (bIsUnlocked)
      ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(downIndex);
  }

  public virtual void Up()
  {
    if (bIsUnlocked)
      ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(upIndex);
    else
      ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(lockedSprite);
  }

  public virtual void Click()
  {
    Up();
    // A release counts as a tap only when CamScroll reports no drag. The tapped country replaces
    // the one selected before: its cities come in front of the map and the camera goes to camPos.
    if (bIsUnlocked && !((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).bDidDrag)
    {
      levelSelectionScript.DeselectCountry();
      levelSelectionScript.selectedCountry = gameObject;
      foreach (GameObject city in cities)
        city.transform.position = new Vector3(city.transform.position.x, city.transform.position.y, levelSelectionScript.citySpritesVisiblePositionZ);
      levelSelectionScript.levelCamera.transform.position = camPos;
      levelSelectionScript.PlaySound();
    }
  }
}
