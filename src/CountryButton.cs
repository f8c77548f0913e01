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
}
