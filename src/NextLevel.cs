/*
 * Persistent holder for the chosen level: it survives scene loads, and SetNextLevel stores the
 * level name and increments levelIndex.
 */
using System;
using UnityEngine;

[Serializable]
public class NextLevel : MonoBehaviour
{
  internal string levelName;
  internal int levelIndex;
  internal string cityName;
  public bool bHasSaleButton;

  public NextLevel()
  {
    bHasSaleButton = true;
  }

  public virtual void Update()
  {
  }

  public virtual void Awake()
  {
    Application.DontDestroyOnLoad(gameObject);
  }

  public virtual void SetNextLevel(string nextLevelName)
  {
    levelName = nextLevelName;
    levelIndex++;
  }
}
