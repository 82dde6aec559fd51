using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests : GameTest
{
	const string Launches = "PREFS_App_Launches";

	// The menu shows the banner, hides it as it goes; the washing scene brings it back at 5 s.
	[Fact]
	public void BannerFollowsTheScenes ()
	{
		Assert.Contains ("ad AdMob banner shown", Ads (StartToMenu));
		Assert.Equal (new[] { "ad AdMob banner hidden" }, Ads (() => Play ()));
		Assert.Empty (Ads (() => Engine.Run (4.9f)));
		Assert.Equal (new[] { "ad AdMob banner shown" }, Ads (() => Engine.Run (0.1f)));
	}

	// Closing more apps shows AdMob's interstitial; a hidden AppLovin interstitial loads the next.
	[Fact]
	public void AdEventsLeadToTheNextAd ()
	{
		StartToMenu ();
		AdController ad = AdController.SharedInstance ();
		Assert.Equal (new[] { "ad Chartboost more apps shown", "ad AdMob interstitial shown" }, Ads (() => Assert.True (ad.ShowChartboostMoreApps ())));
		Assert.Equal (new[] { "ad AppLovin interstitial shown", "ad AppLovin interstitial shown" }, Ads (() => {
			Assert.True (ad.ShowAppLovinFullScreenAd ());
			Assert.True (ad.ShowAppLovinFullScreenAd ());
		}));
	}

	// Everything is loaded; each chain starts with its own network.
	[Fact]
	public void FullscreenChainsStartWithTheirNetwork ()
	{
		StartToMenu ();
		AdController ad = AdController.SharedInstance ();
		Assert.Equal (new[] { "ad UnityAds video shown" }, Ads (ad.ShowGameOverAd));
		Assert.Equal (new[] { "ad AppLovin interstitial shown" }, Ads (ad.ShowReturnToMainMenuAd));
		Assert.Equal (new[] { "ad AdMob interstitial shown" }, Ads (ad.ShowMoreAppsCloseAd));
		Assert.Equal (new[] { "ad Chartboost interstitial shown" }, Ads (ad.ShowBestFullscreenAd));
		// Chartboost's is used up: the next network.
		Assert.Equal (new[] { "ad AppLovin interstitial shown" }, Ads (ad.ShowBestFullscreenAd));
	}

	// The reward comes once each video has played through, never for one merely loaded.
	[Fact]
	public void RewardedChainFallsThroughAndNeverRunsInEditor ()
	{
		StartToMenu ();
		AdController ad = AdController.SharedInstance ();
		// Written to this test's own output, so a handler left behind by a failure touches no other test.
		AdController.AdAction reward = (status, mesg) => output.WriteLine ("ad reward " + status);
		AdController.onRewardedVideoAd += reward;
		string[] Rewarded (bool shown) => Ads (() => Assert.Equal (shown, ad.ShowBestRewardedVideo ()));
		Assert.Equal (new[] { "ad Chartboost rewarded video shown", "ad reward Completed" }, Rewarded (true));
		Assert.Equal (new[] { "ad UnityAds rewarded video shown", "ad reward Completed" }, Rewarded (true));
		// From here only what is already loaded can show.
		AdStandIns.NoFill = true;
		Assert.Equal (new[] { "ad Chartboost rewarded video shown", "ad reward Completed" }, Rewarded (true));
		Assert.Equal (new[] { "ad AppLovin rewarded video shown", "ad reward Completed" }, Rewarded (true));
		Assert.Empty (Rewarded (false));
		AdStandIns.NoFill = false;
		Application.platform = RuntimePlatform.OSXEditor;
		Assert.Empty (Rewarded (false));
		AdController.onRewardedVideoAd -= reward;
	}

	[Fact]
	public void FullscreenAdFourSecondsAfterStartFromFourthLaunch ()
	{
		PlayerPrefs.SetInt (Launches, 2);
		Application.LoadLevel ("Splash");
		Assert.DoesNotContain ("ad Chartboost interstitial shown", Ads (() => Engine.Run (6f)));
		Assert.Equal (3, PlayerPrefs.GetInt (Launches));

		// The next launch: a fresh engine with three launches counted.
		Engine.Reset ();
		Scenes.Register ();
		PlayerPrefs.SetInt (Launches, 3);
		Application.LoadLevel ("Splash");
		Assert.DoesNotContain ("ad Chartboost interstitial shown", Ads (() => Engine.Run (4f)));
		Assert.Equal (new[] { "ad Chartboost interstitial shown" }, Ads (() => Engine.Run (0.1f)));
	}

	// With no ad to show, the menu's Play and a locked item each say so in a tooltip.
	[Fact]
	public void NoFillShowsNoVideoTooltip ()
	{
		AdStandIns.NoFill = true;
		StartToMenu ();
		Host.Tap ("buttons/1");
		Engine.Run (0.5f);
		Host.Tap ("buttons/2");
		Engine.Run (1f);
		Assert.Equal ("No Video Ad is available.", Get<Text> ("tooltips/Tooltip(Clone)/text").text);
		Assert.Null (Host.Find ("washingScenePrefab(Clone)"));

		Host.Tap ("buttons/0");
		Engine.Run (0.5f);
		Play ().OnClickNextScene ();
		Engine.Run (3.1f);
		Dress ("HatButton", 4);
		Engine.Run (0.5f);
		string tooltip = "subGridTransform/viewport/content/4/Tooltip(Clone)";
		Assert.Equal ("No Video Ad is available.", Get<Text> (tooltip + "/text").text);
		Assert.Null (Host.Find ("hatImage"));
		Assert.True (Host.Find ("subGridTransform/viewport/content/4/Video").gameObject.activeSelf);
		Engine.Run (3f);
		Assert.Null (Host.Find (tooltip));
	}
}
