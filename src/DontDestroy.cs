/*
 * Keeps its object alive across scene loads; it also carries a levelName field.
 */
using System;
using UnityEngine;

[Serializable]
public class DontDestroy : MonoBehaviour
{
  public string levelName;

  public virtual void Awake()
  {
    Application.DontDestroyOnLoad(gameObject);
  }
}
