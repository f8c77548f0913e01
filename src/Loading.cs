/*
 * Plays a loading animation and then loads a scene in the background. StartAnim moves the level
 * camera onto this object, resets the zoom, offsets the camera by camOffset and pulls it 100 units
 * back. It then stores the scene name and starts the tk2d animation with a completion callback.
 * AnimCompleted replays the animation and starts LoadNextLevel, which polls the async load and
 * afterwards destroys this object along with object1 and object2.
 */
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Loading : MonoBehaviour
{
  internal string nextMainLevelName;
  public GameObject object1;
  public GameObject object2;
  public Vector2 camOffset;
  public GameObject levelCamera;

  public virtual void Awake()
  {
  }

  public virtual void StartAnim(string newNextMainLevelName)
  {
    // Without a levelCamera nothing happens: no animation plays and no scene loads.
    if (levelCamera != null)
    {
      levelCamera.transform.position = gameObject.transform.position;
      ((tk2dCamera)levelCamera.GetComponent(typeof (tk2dCamera))).zoomScale = 1f;
      // Example: with this object at (10, 20, 0) and camOffset (5, -3), the camera ends at (15,
      // 17, -100).
      levelCamera.transform.position = new Vector3(x: levelCamera.transform.position.x + camOffset.x, y: levelCamera.transform.position.y + camOffset.y, z: levelCamera.transform.position.z - 100f);
      nextMainLevelName = newNextMainLevelName;
      ((tk2dSpriteAnimator)gameObject.GetComponent(typeof (tk2dSpriteAnimator))).Play();
      ((tk2dSpriteAnimator)gameObject.GetComponent(typeof (tk2dSpriteAnimator))).AnimationCompleted = (animator, clip) => AnimCompleted();
    }
  }

  public virtual void AnimCompleted()
  {
    // The load starts once: a replay that completes again calls nothing.
    ((tk2dSpriteAnimator)gameObject.GetComponent(typeof (tk2dSpriteAnimator))).AnimationCompleted = null;
    ((tk2dSpriteAnimator)gameObject.GetComponent(typeof (tk2dSpriteAnimator))).Play();
    ((tk2dSpriteAnimator)gameObject.GetComponent(typeof (tk2dSpriteAnimator))).playAutomatically = true;
    StartCoroutine(LoadNextLevel());
  }

  public virtual IEnumerator LoadNextLevel()
  {
    // nextMainLevelName is set by StartAnim, so this coroutine must run after it.
    AsyncOperation async = Application.LoadLevelAsync(nextMainLevelName);
    print("loaded level" + nextMainLevelName);
    while (!async.isDone)
      yield return new WaitForSeconds(0.01f);
    DestroyIt();
  }

  public virtual void DestroyIt()
  {
    if (object1 != null)
      UnityEngine.Object.Destroy(object1);
    if (object2 != null)
      UnityEngine.Object.Destroy(object2);
    UnityEngine.Object.Destroy(gameObject);
  }
}
