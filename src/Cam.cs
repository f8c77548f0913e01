/*
 * Camera behaviour whose Start and scene-load handlers have empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
public class Cam : MonoBehaviour
{
  internal bool bIsLoaded;

  public virtual void Start()
  {
  }

  public virtual void OnLevelWasLoaded(int level)
  {
  }
}
