// Stand-in support for the ad SDKs, Parse and the app store: no-fill switch, printing, reset.
using System;
using System.Collections.Generic;

public static class AdStandIns
{
	// Every ad load fails when set.
	public static bool NoFill = FillFromEnvironment ();

	static bool FillFromEnvironment ()
	{
		return Environment.GetEnvironmentVariable ("NO_AD_FILL") == "1";
	}

	// Prints e.g. "ad AdMob banner shown".
	internal static void Print (string network, string kind, string what)
	{
		Console.WriteLine ("ad " + network + " " + kind + " " + what);
	}

	// Every SDK stand-in as at start; Engine.Reset calls it.
	internal static void Reset ()
	{
		NoFill = FillFromEnvironment ();
		ChartboostSDK.Chartboost.Reset ();
		AppLovin.Reset ();
		UnityEngine.Advertisements.Advertisement.Reset ();
		Parse.ParseConfig.CurrentConfig = new Parse.ParseConfig (new Dictionary<string, object> ());
		AppStore.AnswerPaidForTests = false;
	}
}
