/*
 * Tests for the washing scene, which has a fixed order: the pimple remover (cleaningItems/0), soap
 * (1), shampoo (2), then cucumbers (3), each rubbed in or used and then showered and towelled
 * where it applies. Any item tapped before its turn stays where it is. Separate tests cover the
 * progress bar, blinking, and the way home.
 */
using UnityEngine;
using Xunit;

public class WashingTests : GameTest
{
	// Rubs in soap or shampoo once its drops have fallen, then showers and towels it off.
	static void RubShowerTowel ()
	{
		// The drops take about 7 s to fall; a drag of 125 then fills the bar, as the main test
		// shows.
		Engine.Run (7.1f);
		Host.Drag ("characterImage", 125);
		Host.Tap ("showerImage");
		Engine.Run (5.1f);
		Host.Tap ("towelImage");
		Engine.Run (5.1f);
	}

	[Fact]
	public void WashingGoesThroughEveryStepToDressing ()
	{
		WashingScene washing = ToWashing ();
		Engine.Run (2f);
		Host.Tap ("cleaningItems/0");
		// All six pimple spots are tapped and shrink to zero within 4 s.
		for (int i = 0; i < 6; i++)
			Host.Tap ("pimpleSpots/" + i);
		Engine.Run (4f);
		Assert.All (washing.pimpleSpots, spot => Assert.Equal (Vector3.zero, spot.localScale));

		Host.Tap ("cleaningItems/1");
		Engine.Run (7.1f);
		Assert.Equal (0f, washing.progressbar.progressImage.fillAmount);
		Host.Drag ("characterImage", 125);
		Assert.Equal (1f, washing.progressbar.progressImage.fillAmount);
		Assert.True (washing.soapSpots [0] == null);
		Host.Tap ("showerImage");
		Engine.Run (5.1f);
		Assert.True (washing.dirtOnFace == null);
		Host.Tap ("towelImage");
		Engine.Run (5.1f);
		Assert.Equal (0f, washing.hairBubblesImage.color.a);

		// Starting the shampoo shows an interstitial.
		Assert.Contains ("ad Chartboost interstitial shown", Ads (() => Host.Tap ("cleaningItems/2")));
		RubShowerTowel ();
		Assert.True (washing.shampoOnFace == null);

		// From open eyes, the lids stay shown under the cucumbers, past any blink.
		while (washing.eyesImage.gameObject.activeSelf)
			Engine.Step ();
		Host.Tap ("cleaningItems/3");
		for (int frame = 0; frame < 150; frame++) {
			Engine.Step ();
			Assert.True (washing.eyesImage.gameObject.activeSelf);
		}
		// The next button appears only after the cucumber step has ended, and it shows a video ad
		// before dressing.
		Assert.Null (Host.Find ("nextSceneButton"));
		Engine.Run (1f);
		Assert.False (washing.eyesImage.gameObject.activeSelf);
		Assert.Equal (new[] { "ad UnityAds video shown" }, Ads (() => Host.Tap ("nextSceneButton")));
		Engine.Step ();
		Assert.Null (Host.Find ("washingScenePrefab(Clone)"));
		Assert.NotNull (Host.Find ("dressingScenePrefab(Clone)"));
	}

	// Soap, shampoo, cucumber, a pimple and the towel out of turn: nothing moves, and the pimple
	// remover still answers after them.
	[Fact]
	public void TapsOutOfTurnDoNothing ()
	{
		WashingScene washing = ToWashing ();
		Engine.Run (2.5f);
		foreach (string path in new[] { "cleaningItems/1", "cleaningItems/2", "cleaningItems/3", "pimpleSpots/0", "towelImage" })
			Host.Tap (path);
		Engine.Run (1f);
		for (int i = 1; i < 4; i++)
			Assert.Equal (new Vector3 (-83, -59.5f - i, 0), washing.cleaningItems [i].transform.position);
		Assert.Equal (Vector3.one, washing.pimpleSpots [0].localScale);
		Assert.Equal (new Vector3 (2, 140, 0), washing.towelImage.transform.position);

		Host.Tap ("cleaningItems/0");
		Engine.Run (1f);
		// The pimple remover still works, settling 1 to the right of the first pimple.
		Assert.Equal (washing.firstPimpleSpot.position + new Vector3 (1, 0, 0), washing.cleaningItems [0].transform.position);
	}

	[Fact]
	public void ProgressBarClampsAndCelebratesFullOnce ()
	{
		ProgressBar bar = ToWashing ().progressbar;
		bar.ShowProgressBar ();
		Assert.Empty (Printed (() => bar.UpdateProgressBar (0.5f)));
		Assert.Equal (0.5f, bar.progressImage.fillAmount);
		// 1.3 is clamped to 1; reaching full plays the sound and shows the stars, and only the
		// first time.
		Assert.Equal (new[] { "sound AppearSound" }, Printed (() => bar.UpdateProgressBar (1.3f)));
		Assert.Equal (1f, bar.progressImage.fillAmount);
		Assert.True (bar.starParticles.activeSelf);
		Assert.Empty (Printed (() => bar.UpdateProgressBar (1f)));
	}

	// Open 3 s, shut 0.5 s, counted from the scene's start.
	[Fact]
	public void EyesBlinkFromThreeSeconds ()
	{
		GameObject lids = ToWashing ().eyesImage.gameObject;
		// The checks at 2.9, 3.1, 3.4 and 3.6 s straddle the shut window from 3.0 to 3.5 s.
		Engine.Run (2.9f);
		Assert.False (lids.activeSelf);
		Engine.Run (0.2f);
		Assert.True (lids.activeSelf);
		Engine.Run (0.3f);
		Assert.True (lids.activeSelf);
		Engine.Run (0.2f);
		Assert.False (lids.activeSelf);
	}

	[Fact]
	public void HomeGoesToMenuWithGameOverAd ()
	{
		ToWashing ();
		// Home from washing brings back the banner and then the game-over video ad.
		Assert.Equal (new[] { "ad AdMob banner shown", "ad UnityAds video shown" }, Ads (() => Host.Tap ("homeButton")));
		Engine.Step ();
		Assert.Null (Host.Find ("washingScenePrefab(Clone)"));
		Assert.NotNull (Host.Find ("mainMenuScenePrefab(Clone)"));
	}
}
