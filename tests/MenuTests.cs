/*
 * Tests for the main menu: its intro animation, the character carousel and its video badges,
 * playing or unlocking a character, the unlock-everything offer whether paid or unpaid, and the
 * rate prompt. Slide taps an arrow and reads which of the two carousel slots sits at x 0. A
 * character counts as unlocked when PlayerPrefs holds 1 under CharacterKey followed by its index;
 * character 0 needs no key.
 */
using System.Collections.Generic;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	const string CharacterKey = "com.sks.dreamydoll.characters";

	// Taps an arrow; the character in view, with " video" while its badge shows.
	static string Slide (string arrow)
	{
		Host.Tap (arrow);
		Engine.Run (0.5f);
		// The two slots take turns, and the one sitting at x 0 is the one in view.
		Transform slot = Host.Find ("mainCharcters/0");
		if (slot.position.x != 0)
			slot = Host.Find ("mainCharcters/1");
		// Child 1 of a slot is its video badge.
		return slot.GetComponent<Image> ().sprite.name + (slot.GetChild (1).gameObject.activeSelf ? " video" : "");
	}

	[Fact]
	public void MenuIntroSlidesBouncesTitleAndGoesHome ()
	{
		Application.LoadLevel ("Splash");
		Engine.Run (1.1f);
		// At 1.1 s the title is still at 1000 and has not dropped in yet; by 7.1 s the panel is
		// gone and the title rests at 700.
		Assert.Equal (new Vector3 (0, 1000, 0), Host.Find ("title").localPosition);
		Engine.Run (6f);
		Assert.Null (Host.Find ("panel"));
		Assert.Equal (new Vector3 (0, 700, 0), Host.Find ("title").localPosition);
		// buttons/1 steps forward and buttons/0 back; the forward arrow is drawn mirrored with an
		// x scale of -1.
		Assert.Equal (new Vector3 (-1, 1, 1), Host.Find ("buttons/1").localScale);
		Assert.Equal (Vector3.one, Host.Find ("buttons/2").localScale);
		Assert.Contains ("sound WhooshSound", Printed (() => Assert.Equal ("1 video", Slide ("buttons/1"))));
		Assert.Equal ("0", Slide ("buttons/0"));

		Host.Tap ("title");
		Engine.Run (0.4f);
		// Tapping the title pulses it to between 1.15 and 1.2 at 0.4 s, and it is back at 1 by 1.9
		// s.
		Assert.InRange (Host.Find ("title").localScale.x, 1.15f, 1.2f);
		Engine.Run (1.5f);
		Assert.Equal (Vector3.one, Host.Find ("title").localScale);

		Transform menu = Host.Find ("mainMenuScenePrefab(Clone)");
		// The menu's home button shows an interstitial and rebuilds the menu, so the intro starts
		// again with the title at 1000.
		Assert.Contains ("ad Chartboost interstitial shown", Ads (() => Host.Tap ("homeButton")));
		Engine.Step ();
		Assert.True (menu == null);
		Assert.Equal (new Vector3 (0, 1000, 0), Host.Find ("title").localPosition);
	}

	[Fact]
	public void CarouselWrapsAroundAndBadgesLockedCharacters ()
	{
		PlayerPrefs.SetInt (CharacterKey + 3, 1);
		StartToMenu ();
		// Stepping back from character 0 wraps to 4, and stepping forward runs 0 through 4 and
		// back to 0; only 0 and the key-unlocked 3 have no badge.
		Assert.Equal ("4 video", Slide ("buttons/0"));
		foreach (string shown in new[] { "0", "1 video", "2 video", "3", "4 video", "0" })
			Assert.Equal (shown, Slide ("buttons/1"));
	}

	[Fact]
	public void PlayingAnUnlockedCharacterWashesIt ()
	{
		PlayerPrefs.SetInt (CharacterKey + 4, 1);
		StartToMenu ();
		Assert.Equal ("4", Slide ("buttons/0"));
		WashingScene washing = Play ();
		Assert.Null (Host.Find ("mainMenuScenePrefab(Clone)"));
		// The washing scene is parented under GameController and takes its eye color from the
		// character's index.
		Assert.Equal ("GameController", washing.transform.parent.name);
		Assert.Equal ("4", washing.characterImage.sprite.name);
		Assert.Equal (GameController.characterEyeColors [4], washing.eyesImage.color);
	}

	[Fact]
	public void LockedCharacterUnlocksThroughRewardedVideo ()
	{
		StartToMenu ();
		Assert.Equal ("1 video", Slide ("buttons/1"));
		string[] printed = Printed (() => {
			Host.Tap ("buttons/2");
			Engine.Run (1f);
		});
		// Play on a locked character plays a rewarded video and applause, unlocks and saves that
		// character and removes its badge, but does not start washing; a second Play does.
		Assert.Contains ("ad Chartboost rewarded video shown", printed);
		Assert.Contains ("sound ApplauseSound", printed);
		Assert.Null (Host.Find ("washingScenePrefab(Clone)"));
		Assert.False (Host.Find ("mainCharcters/1").GetChild (1).gameObject.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt (CharacterKey + 1));
		Assert.Equal ("1", Play ().characterImage.sprite.name);
	}

	[Fact]
	public void UnpaidOfferUnlocksNothingAndCloses ()
	{
		StartToMenu ();
		string[] printed = Printed (() => {
			Host.Tap ("UnlockEverythingButton");
			Engine.Run (1f);
		});
		// Closing the unpaid offer brings the banner back, hides the dialogue and leaves ads and
		// characters locked.
		Assert.Contains ("purchase com.sks.dreamydoll.everything unpaid", printed);
		Assert.Contains ("ad AdMob banner shown", printed);
		Assert.Equal (Vector3.zero, Host.Find ("unlockDialogue").localScale);
		Assert.False (InventoryController.isRemoveAdsUnLocked ());
		Assert.Equal ("1 video", Slide ("buttons/1"));
	}

	// Set only here: the store answers paid.
	[Fact]
	public void PaidOfferUnlocksCharactersItemsAndRemovesAds ()
	{
		AppStore.AnswerPaidForTests = true;
		StartToMenu ();
		Host.Tap ("UnlockEverythingButton");
		Engine.Run (1f);
		// A paid answer removes ads and unlocks characters and items, so dressing item 4 has no
		// badge.
		Assert.True (InventoryController.isRemoveAdsUnLocked ());
		Assert.Equal ("1", Slide ("buttons/1"));
		WashingScene washing = Play ();
		Assert.Equal ("1", washing.characterImage.sprite.name);
		// The washing scene hides the banner as it goes; no Unity ad comes.
		Assert.Equal (new[] { "ad AdMob banner hidden" }, Ads (() => {
			washing.OnClickNextScene ();
			Engine.Run (3.1f);
		}));
		Host.Tap ("HatButton");
		Engine.Run (1f);
		Assert.False (Host.Find ("subGridTransform/viewport/content/4").GetChild (1).gameObject.activeSelf);
	}

	[Fact]
	public void RatePromptComesAfterFinishedGameAndNotAgainAfterYes ()
	{
		CharacterSelectionScene.SethaveCompletedGameOnce ();
		Application.LoadLevel ("Splash");
		while (Host.Find ("mainMenuScenePrefab(Clone)") == null)
			Engine.Step ();
		// The prompt appears 3 s after the menu does: absent at 2.9 s, present at 3.0 s.
		Engine.Run (2.9f);
		Assert.Null (Host.Find ("rateUsDialogue"));
		Engine.Run (0.1f);
		Assert.NotNull (Host.Find ("rateUsDialogue"));

		// Yes opens the store page and closes the prompt; the thank-you dialogue follows 1 s
		// later.
		Assert.Contains ("open https://itunes.apple.com/app/id1047212717", Printed (() => Host.Tap ("YesButton")));
		Assert.Null (Host.Find ("rateUsDialogue"));
		Engine.Run (0.9f);
		Assert.Null (Host.Find ("rateSuccessfulDialogue"));
		Engine.Run (0.1f);
		Assert.NotNull (Host.Find ("rateSuccessfulDialogue"));

		Host.Tap ("homeButton");
		// After Yes the prompt does not return on the next visit to the menu.
		Engine.Run (4f);
		Assert.Null (Host.Find ("rateUsDialogue"));
	}

	[Fact]
	public void RatePromptNeedsFinishedGameAndConfigAndNoHidesIt ()
	{
		StartToMenu ();
		Assert.Null (Host.Find ("rateUsDialogue"));
		CharacterSelectionScene.SethaveCompletedGameOnce ();
		// canShowRatePopup set to false suppresses the prompt, while an empty config lets it show.
		ParseConfig.CurrentConfig = new ParseConfig (new Dictionary<string, object> { ["canShowRatePopup"] = false });
		Host.Tap ("homeButton");
		Engine.Run (3f);
		Assert.Null (Host.Find ("rateUsDialogue"));
		ParseConfig.CurrentConfig = new ParseConfig (new Dictionary<string, object> ());
		Host.Tap ("homeButton");
		Engine.Run (3f);
		Host.Tap ("NoButton");
		Assert.Null (Host.Find ("rateUsDialogue"));
	}
}
