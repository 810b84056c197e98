// Stand-ins for the ad SDKs (AdMob, AdNetwork, HeyZap, Chartboost, LeadBolt): each call prints one
// line and shows no ad.
using System;

public static class AdMob
{
	public static void StartAdMob () { Console.WriteLine ("ad: AdMob.StartAdMob"); }
	public static void StopAdMob () { Console.WriteLine ("ad: AdMob.StopAdMob"); }
	public static void showInterstitial () { Console.WriteLine ("ad: AdMob.showInterstitial"); }
}

public static class AdNetwork
{
	public static void loadAdNetwork () { Console.WriteLine ("ad: AdNetwork.loadAdNetwork"); }
}

public static class HZInterstitialAd
{
	public static void show (string tag) { Console.WriteLine ("ad: HZInterstitialAd.show(" + tag + ")"); }
}

public static class LeadBoltWrapper
{
	public static void LoadInterstitial () { Console.WriteLine ("ad: LeadBoltWrapper.LoadInterstitial"); }
}

namespace ChartboostSDK
{
	public enum CBLocation
	{
		Default
	}

	public static class CBExternal
	{
		public static void showInterstitial (CBLocation location) { Console.WriteLine ("ad: CBExternal.showInterstitial(" + location + ")"); }
	}
}
