/*
 * Shows or hides the menu object by toggling its active state; Start and Update have empty bodies.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuScript : MonoBehaviour
{
  public GameObject menu;

  public virtual void Start()
  {
  }

  public virtual void Update()
  {
  }

  public virtual void ShowMenu()
  {
    menu.gameObject.SetActive(true);
  }

  public virtual void HideMenu()
  {
    menu.gameObject.SetActive(false);
  }
}
