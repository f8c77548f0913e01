/*
 * Sets ad SDK keys in the constructor; start initializes every ad type, then shows an
 * interstitial.
 */
using System;
using UnityEngine;

[Serializable]
public class AFJSTest : MonoBehaviour
{
  public string AK;
  public string SK;

  public AFJSTest()
  {
    AK = "YOUR_APPFLOOD_APP_KEY";
    SK = "YOUR_APPFLOOD_SECRET_KEY";
  }

  public virtual void start()
  {
    AppFlood.Initialize(AK, SK, AppFlood.AD_ALL);
    AppFlood.ShowInterstitial();
  }
}
