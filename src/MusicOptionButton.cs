/*
 * Toggles music and saves the choice in PlayerPrefs under "music" as "on" or "off", defaulting to
 * on when no value is saved. SetMusic updates the flag, the saved value and the sprite, then sets
 * the Audio object's volume to music1Volume or 0.
 */
using System;
using UnityEngine;

[Serializable]
public partial class MusicOptionButton : MonoBehaviour
{
  public string musicOnSpriteName;
  public string musicOnDownSpriteName;
  public string musicOffSpriteName;
  public string musicOffDownSpriteName;
  public bool bIsMusicOn;
  public float music1Volume;

  public MusicOptionButton()
  {
    music1Volume = 0.3f;
  }

  public virtual void Start()
  {
    if (!PlayerPrefs.HasKey("music"))
      PlayerPrefs.SetString("music", "on");
    // Any saved value other than "on" counts as off.
    if (PlayerPrefs.GetString("music") == "on")
      SetMusic(true);
    else
      SetMusic(false);
  }

  public virtual void Pressed()
  {
    SetMusic(!bIsMusicOn);
  }

  public virtual void SetMusic(bool bOn)
  {
    bIsMusicOn = bOn;
    PlayerPrefs.SetString("music", bOn ? "on" : "off");
    ((tk2dSprite)GetComponent(typeof (tk2dSprite))).SetSprite(bOn ? musicOnSpriteName : musicOffSpriteName);
    // The music plays on the Audio object's first source.
    if (GameObject.FindGameObjectWithTag("Audio") != null)
      GameObject.FindGameObjectWithTag("Audio").audio.volume = bOn ? music1Volume : 0f;
  }
}
