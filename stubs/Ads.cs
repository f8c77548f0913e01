// Stand-in for the ad SDKs (Upsight, AppFlood, Chartboost); not the real SDKs: each call is printed and no ad is shown.
using System;

public static class Upsight
{
	public static void init(string appToken, string appSecret, string gcmProjectNumber) { Console.WriteLine("Upsight.init(" + appToken + ", " + appSecret + ")"); }
	public static void requestAppOpen() { Console.WriteLine("Upsight.requestAppOpen()"); }
	public static void preloadContentRequest(string placementID, object dictionary) { Console.WriteLine("Upsight.preloadContentRequest(" + placementID + ")"); }
	public static void sendContentRequest(string placementID, bool showsOverlayImmediately, bool shouldAnimate, object dictionary) { Console.WriteLine("Upsight.sendContentRequest(" + placementID + ")"); }
}

public static class AppFlood
{
	public const int AD_ALL = 0xFF;
	public static void Initialize(string appKey, string secretKey, int adType) { Console.WriteLine("AppFlood.Initialize(" + appKey + ", " + secretKey + ", " + adType + ")"); }
	public static void ShowInterstitial() { Console.WriteLine("AppFlood.ShowInterstitial()"); }
}

public static class ChartboostAndroid
{
	public static void showInterstitial(string location) { Console.WriteLine("ChartboostAndroid.showInterstitial(" + location + ")"); }
}
