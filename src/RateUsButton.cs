/*
 * Handles the yes and no answers to a rating prompt. Both hide the menu through the MainScript
 * object's HideMenu, and yes also opens the market link and increments the isRated count.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RateUsButton : MonoBehaviour
{
  public bool isYes;

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
  }

  public virtual void OnMouseDown()
  {
    if (isYes)
    {
      Application.OpenURL("market://details?id=com.callenia.bakery");
      PlayerPrefs.SetInt("isRated", PlayerPrefs.GetInt("isRated") + 1);
      GameObject.Find("MainScript").SendMessage("HideMenu");
    }
    else
    {
      print("no");
      GameObject.Find("MainScript").SendMessage("HideMenu");
    }
  }
}
