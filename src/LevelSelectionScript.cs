/*
 * Coordinates the country map. It holds the level camera and the selected country, shows a
 * country's cities by moving them to citySpritesVisiblePositionZ, and hides them at
 * citySpritesInvisPositionZ. CountryButton.Click calls DeselectCountry, sets selectedCountry,
 * brings that country's cities forward and calls PlaySound. A press on the map background that
 * CamScroll does not report as a drag clears the selection.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = System.Object;

[Serializable]
public partial class LevelSelectionScript : MonoBehaviour
{
  public GameObject levelCamera;
  internal GameObject selectedCountry;
  public float citySpritesInvisPositionZ;
  public float citySpritesVisiblePositionZ;
  internal float defaultBackX;
  internal float defaultBackY;
  internal Vector3 defaultBackScale;
  public AudioClip iranSound;

  public virtual void SetCamScale(float newScale)
  {
    ((tk2dCamera)levelCamera.GetComponent(typeof (tk2dCamera))).zoomScale = newScale;
  }

  public virtual void MainSpriteDown()
  {
    // Clears the selection only when a CamScroll object exists and reports no drag.
    if (GameObject.Find("CamScroll") != null && (CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll)) != null && !((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).bDidDrag)
      DeselectCountry();
  }

  public virtual void DeselectCountry()
  {
    // The selected country's cities go back behind the map.
    if (selectedCountry != null)
    {
      // selectedCountry must carry a CountryButton whose cities list is read here.
      foreach (GameObject city in ((CountryButton)selectedCountry.GetComponent(typeof (CountryButton))).cities)
        city.transform.position = new Vector3(city.transform.position.x, city.transform.position.y, citySpritesInvisPositionZ);
    }
    selectedCountry = null;
  }

  public virtual void Down()
  {
    if (GameObject.Find("CamScroll") != null && (CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll)) != null)
      ((CamScroll)GameObject.Find("CamScroll").GetComponent(typeof (CamScroll))).downLevelGameObject = gameObject;
  }

  /// <summary>
  /// Needs selectedCountry to be set, as CountryButton.Click does before calling this; a country
  /// tagged Iran plays the Iran sound on AudioScript's second source.
  /// </summary>
  public virtual void PlaySound()
  {
    AudioClip audioClip = null;
    print("PlaySound");
    if (GameObject.FindGameObjectWithTag("Audio") != null)
    {
      print("1");
      if (selectedCountry.tag == "Iran")
        ((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof (AudioScript))).PlayIranSound();
      // Any AudioSource already on this object is destroyed, and a fresh looping one is added in
      // its place.
      if ((AudioSource)gameObject.GetComponent(typeof (AudioSource)) != null)
        UnityEngine.Object.Destroy((AudioSource)gameObject.GetComponent(typeof (AudioSource)));
      AudioSource audioSource = (AudioSource)gameObject.AddComponent(typeof (AudioSource));
      audioSource.clip = audioClip;
      print("2" + audioClip);
      audioSource.loop = true;
      audioSource.Play();
    }
  }
}
