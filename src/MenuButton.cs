/*
 * Button behaviour that resets the time scale on Start and maps the Escape key: in MainMenu only
 * the button named Exit quits, and elsewhere the key returns to MainMenu.
 */
using System;
using UnityEngine;

[Serializable]
public partial class MenuButton : MonoBehaviour
{
  public int upSpriteIndex;
  public int downSpriteIndex;

  public virtual void Start()
  {
    // Restores normal time, so a scene entered while time was stopped does not stay frozen.
    Time.timeScale = 1f;
  }

  public virtual void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      if (Application.loadedLevelName == "MainMenu")
      {
        if (gameObject.name == "Exit")
          MenuExitDown();
      }
      else
        BackToMainMenu();
    }
  }

  public virtual void MenuOptionsDown()
  {
  }

  public virtual void MenuProfileDown()
  {
  }

  public virtual void MenuExitDown()
  {
    Application.Quit();
  }

  public virtual void BackToMainMenu()
  {
    Application.LoadLevel("MainMenu");
  }
}
