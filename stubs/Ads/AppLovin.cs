// Stand-in for the AppLovin SDK: interstitials and rewarded videos that load at once and report
// to the listener's onAppLovinEventReceived.
using UnityEngine;

public static class AppLovin
{
	static string listenerName;
	static bool interstitialLoaded, rewardedLoaded;

	internal static void Reset ()
	{
		listenerName = null;
		interstitialLoaded = rewardedLoaded = false;
	}

	// The key and the start-up have no effect here.
	public static void SetSdkKey (string sdkKey)
	{
	}

	public static void InitializeSdk ()
	{
	}

	public static void SetUnityAdListener (string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	public static bool HasPreloadedInterstitial ()
	{
		return interstitialLoaded;
	}

	/// <summary>
	/// Loading finishes within the call unless NoFill is set, and the event is sent at once. The
	/// real SDK loads in the background and reports later.
	/// </summary>
	public static void PreloadInterstitial ()
	{
		interstitialLoaded = !AdStandIns.NoFill;
		Send (interstitialLoaded ? "LOADEDINTER" : "LOADINTERFAILED");
	}

	public static void ShowInterstitial ()
	{
		if (interstitialLoaded) {
			interstitialLoaded = false;
			AdStandIns.Print ("AppLovin", "interstitial", "shown");
			Send ("DISPLAYEDINTER");
			Send ("HIDDENINTER");
		}
	}

	public static bool IsIncentInterstitialReady ()
	{
		return rewardedLoaded;
	}

	public static void LoadRewardedInterstitial ()
	{
		rewardedLoaded = !AdStandIns.NoFill;
		Send (rewardedLoaded ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
	}

	public static void ShowRewardedInterstitial ()
	{
		if (rewardedLoaded) {
			rewardedLoaded = false;
			AdStandIns.Print ("AppLovin", "rewarded video", "shown");
			Send ("REWARDAPPROVEDINFO");
			Send ("HIDDENREWARDED");
		}
	}

	static void Send (string ev)
	{
		GameObject listener = listenerName == null ? null : GameObject.Find (listenerName);
		if (listener != null)
			listener.SendMessage ("onAppLovinEventReceived", ev);
	}
}
