/*
 * Handles the buttons on the screen shown before a level. StartLevel starts play through
 * MainScript, or through TutorialMainScript's coroutine when no MainScript exists, then removes
 * the PrelevelBG object. BackToLevelSelection loads the TehranLevels scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PreLevelButton : MonoBehaviour
{
  public System.Collections.Generic.List<AudioClip> levelAudios = new System.Collections.Generic.List<AudioClip>();
  public virtual void BackToLevelSelection()
  {
    Application.LoadLevel("TehranLevels");
  }

  public virtual void StartLevel()
  {
    if (GameObject.FindGameObjectWithTag("MainScript") != null)
    {
      ((MainScript)GameObject.FindGameObjectWithTag("MainScript").GetComponent(typeof (MainScript))).StartLevel();
      // A track is picked at random from levelAudios only when currentMusic is not already
      // "levelMusic", so later starts keep the track that is playing. levelAudios must not be
      // empty, because Range(0, 0) returns 0 and the index would fail.
      if (GameObject.FindGameObjectWithTag("Audio") != null && ((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof (AudioScript))).currentMusic != "levelMusic")
      {
        ((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof (AudioScript))).currentMusic = "levelMusic";
        ((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof (AudioScript))).audio.clip = levelAudios[UnityEngine.Random.Range(0, levelAudios.Count)];
        ((AudioScript)GameObject.FindGameObjectWithTag("Audio").GetComponent(typeof (AudioScript))).audio.Play();
      }
    }
    else if (GameObject.FindGameObjectWithTag("TutorialMainScript") != null)
      StartCoroutine(((TutorialMainScript)GameObject.FindGameObjectWithTag("TutorialMainScript").GetComponent(typeof (TutorialMainScript))).StartLevel());
    GameObject prelevelBG = GameObject.Find("PrelevelBG");
    if (prelevelBG != null)
    {
      foreach (Transform child in prelevelBG.transform)
      {
        Object.Destroy(prelevelBG);
      }
      Object.Destroy(prelevelBG);
    }
  }

  public virtual void SL1()
  {
  }
}
