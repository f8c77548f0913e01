/*
 * Keeps one music player alive across scenes. Start plays gameMusic once per instance and
 * schedules a random welcome clip. OnLevelWasLoaded switches between menu music and silence by
 * build index, removes duplicate Audio objects and stops the second AudioSource. The first source
 * (audio) carries music and one-shots, and the second carries the Iran sound. Other scripts find
 * this object by its Audio tag and change currentMusic.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class AudioScript : MonoBehaviour
{
  public AudioClip gameMusic;
  public AudioClip iranSound;
  public AudioClip clickAudio;
  internal bool bIsLoaded;
  public System.Collections.Generic.List<AudioClip> welcomeAudios = new System.Collections.Generic.List<AudioClip>();
  /// <summary>
  /// Holds "gameMusic", "" or the "levelMusic" that PreLevelButton writes. The default case stops
  /// music only when this is "gameMusic", so level music keeps playing across non-menu scenes.
  /// </summary>
  internal string currentMusic;

  public virtual void Awake()
  {
    Application.DontDestroyOnLoad(gameObject);
  }

  public virtual void Start()
  {
    if (welcomeAudios.Count > 0)
    {
      InvokeRepeating("PlayWelcome", 0.2f, 0);
      print("play welcome");
    }
    if (!bIsLoaded)
    {
      bIsLoaded = true;
      audio.clip = gameMusic;
      currentMusic = "gameMusic";
      audio.Play();
    }
  }

  public virtual void PlayWelcome()
  {
    // The int overload of Range excludes its upper bound, so the index is always valid; Start
    // checks that the list is not empty before scheduling this.
    audio.PlayOneShot(welcomeAudios[Random.Range(0, welcomeAudios.Count)], 1);
  }

  public virtual void Update()
  {
  }

  public virtual void OnLevelWasLoaded(int level)
  {
    switch (level)
    {
      // Scenes at build index 0–3 use menu music, which restarts only if it is not already
      // playing. Other scenes only stop the menu music.
      case 0:
      case 1:
      case 2:
      case 3:
        print(level + " currentMusic" + currentMusic);
        if (currentMusic != "gameMusic" )
        {
          audio.Stop();
          audio.clip = gameMusic;
          currentMusic = "gameMusic";
          audio.Play();
        }
        break;
      default:
        print("play");
        // Example: loading scene 5 from scene 2 stops gameMusic and clears currentMusic, so
        // returning to scene 1 restarts the menu music from the beginning.
        if (currentMusic == "gameMusic")
        {
          audio.Stop();
          currentMusic = "";
        }
        break;
    }
    print("audio clip" + audio.clip);
    // Destroys each Audio-tagged object whose bIsLoaded is still false, keeping the one that
    // already started its music; each such object must carry an AudioScript.
    GameObject[] audioObjects = GameObject.FindGameObjectsWithTag("Audio");
    foreach (GameObject item in audioObjects)
    {
      if (item.tag == "Audio" && !((AudioScript)item.GetComponent(typeof (AudioScript))).bIsLoaded)
      {
        Destroy(item);
      }
    }
    Component[] audioComponents = gameObject.GetComponents(typeof (AudioSource));
    // Needs a second AudioSource on this object; stopping it ends the Iran sound on every scene
    // load.
    AudioSource audioSource = (AudioSource)audioComponents[1];
    audioSource.Stop();
  }

  public virtual void PlayIranSound()
  {
    Component[] audioComponents = gameObject.GetComponents(typeof (AudioSource));
    AudioSource audioSource = (AudioSource)audioComponents[1];
    audioSource.Stop();
    audioSource.clip = iranSound;
    audioSource.Play();
  }

  public virtual void playoneshotaudio(AudioClip newAudio)
  {
    audio.PlayOneShot(newAudio, 1);
  }

  public virtual void PlayClick()
  {
    if (clickAudio != null)
      audio.PlayOneShot(clickAudio);
  }
}
