/*
 * Tests for the dressing scene that reach it through GameTest's ToDressing and then tap categories
 * and items with Dress. They check that seven different types finish the game, that items are
 * locked by video badges from index 4, how the sub grid is laid out per category, the hand hint,
 * the unlock dialogue, and dragging accessories. State carries from step to step within a test
 * through PlayerPrefs keys such as HAT4, haveCompletedGameOnce and isHandShownPrefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressingTests : GameTest
{
	const string Content = "subGridTransform/viewport/content";

	// The sub grid's video badges, item by item.
	static bool[] Badges ()
	{
		Transform content = Host.Find (Content);
		// Child 1 of each sub-grid item is its video badge, so entry i matches the path content/i;
		// an empty grid gives an empty array.
		return Enumerable.Range (0, content.childCount).Select (i => content.GetChild (i).GetChild (1).gameObject.activeSelf).ToArray ();
	}

	// Seven types finish the game; a type dressed again does not count twice.
	[Fact]
	public void SevenTypesFinishTheGameAndHomeGoesToMenu ()
	{
		ToDressing ();
		foreach (string type in new[] { "ShirtButton", "ShortButton", "HairButton", "ShoesButton" })
			Dress (type, 2);
		Engine.Run (0.5f);
		// Shirt, short, hair and shoes as the first four types scroll the main grid up by 250,
		// whereas the hat-first order in SubGridLayoutFollowsTheCategory leaves it at zero.
		Assert.Equal (new Vector3 (0, 250, 0), Host.Find ("mainGridTransform/viewport/content").localPosition);
		Dress ("GlassesButton", 2);
		Dress ("HatButton", 2);
		// Shirt was already dressed, so this only swaps its sprite to 3; six distinct types so
		// far, hence no home button yet.
		Dress ("ShirtButton", 3);
		Engine.Run (1f);
		Assert.Equal ("3", Get<Image> ("shirtImage").sprite.name);
		Assert.Equal ("2", Get<Image> ("hatImage").sprite.name);
		Assert.Null (Host.Find ("homeButton"));
		Assert.Equal (0, PlayerPrefs.GetInt ("haveCompletedGameOnce"));

		// Bag is the seventh distinct type, which brings in the home button and saves the
		// completed flag.
		Dress ("BagButton", 0);
		Engine.Run (0.5f);
		Assert.Equal (Vector3.one, Host.Find ("homeButton").localScale);
		Assert.Equal (1, PlayerPrefs.GetInt ("haveCompletedGameOnce"));
		Assert.Contains ("ad AppLovin interstitial shown", Ads (() => Host.Tap ("homeButton")));
		// The frame step lets the scene swap finish before the two finds below.
		Engine.Step ();
		Assert.Null (Host.Find ("dressingScenePrefab(Clone)"));
		Assert.NotNull (Host.Find ("mainMenuScenePrefab(Clone)"));
	}

	// From index 4 on an item is locked until a rewarded video; backgrounds never are.
	[Fact]
	public void ItemsFromFourNeedVideoButBackgroundsNever ()
	{
		ToDressing ();
		Host.Tap ("HatButton");
		Engine.Run (1f);
		// Hats 0 to 3 are free, 4 and 5 carry a badge.
		Assert.Equal (new[] { false, false, false, false, true, true }, Badges ());
		// A locked item plays a rewarded video instead of dressing, so the hat stays off until the
		// reward arrives.
		Assert.Contains ("ad Chartboost rewarded video shown", Ads (() => Host.Tap (Content + "/4")));
		Assert.Null (Host.Find ("hatImage"));
		// Three seconds later item 4 is unlocked and remembered under the key HAT4, the category
		// followed by the index.
		Engine.Run (3f);
		Assert.Equal (new[] { false, false, false, false, false, true }, Badges ());
		Assert.Equal (1, PlayerPrefs.GetInt ("HAT4"));

		Host.Tap ("BackgroundButton");
		Engine.Run (1f);
		Assert.DoesNotContain (true, Badges ());
		// Backgrounds show no badge, and tapping one plays no ad and sets it at once.
		Assert.Empty (Ads (() => Host.Tap (Content + "/5")));
		Assert.Equal ("5", Get<Image> ("backgroundImage").sprite.name);
	}

	// Small items (shoes) show at 1.5x; a hat among the first four types keeps the main grid still.
	[Fact]
	public void SubGridLayoutFollowsTheCategory ()
	{
		ToDressing ();
		Dress ("HatButton", 0);
		Dress ("GlassesButton", 0);
		Dress ("ShoesButton", 0);
		Transform item = Host.Find (Content + "/0");
		// Shoes are scaled to 1.5 while their badge is scaled to 0.5, so the badge ends up at 1.5
		// × 0.5 = 0.75 of its own size, lowered by 25, with spacing 70.
		Assert.Equal (new Vector3 (1.5f, 1.5f, 0), item.localScale);
		Assert.Equal (new Vector3 (0.5f, 0.5f, 0), item.GetChild (1).localScale);
		Assert.Equal (new Vector3 (0, -25, 0), item.GetChild (1).localPosition);
		Assert.Equal (70, Get<HorizontalLayoutGroup> (Content).spacing);

		Dress ("HairButton", 0);
		Engine.Run (0.5f);
		Assert.Equal (Vector3.zero, Host.Find ("mainGridTransform/viewport/content").localPosition);
		// Hair goes back to scale 1, spacing 15 and a 1005×140 content area; backgrounds shrink
		// the content and the viewport to a height of 100.
		Assert.Equal (new Vector3 (1, 1, 0), Host.Find (Content + "/0").localScale);
		Assert.Equal (15, Get<HorizontalLayoutGroup> (Content).spacing);
		Assert.Equal (new Vector2 (1005, 140), Get<RectTransform> (Content).sizeDelta);
		Host.Tap ("BackgroundButton");
		Engine.Run (1f);
		Assert.Equal (new Vector2 (1005, 100), Get<RectTransform> (Content).sizeDelta);
		Assert.Equal (100, Get<RectTransform> ("subGridTransform/viewport").sizeDelta.y);
	}

	[Fact]
	public void HandHintShowsOnce ()
	{
		DressingItemManager dressing = ToDressing ();
		// At 2.2 s the hand hint points at the first sub-grid item; 4 s later it is destroyed and
		// the flag is saved.
		Engine.Run (2.2f);
		Assert.True (dressing.handImage.gameObject.activeSelf);
		Assert.Equal (Host.Find (Content + "/0").position, dressing.handImage.position);
		Engine.Run (4f);
		// Checked with == rather than Assert.Null because a destroyed engine object equals null
		// only through the engine's overloaded operator.
		Assert.True (dressing.handImage == null);
		Assert.Equal (1, PlayerPrefs.GetInt ("isHandShownPrefs"));

		// A second dressing scene made after the flag is saved never shows the hand, even after 7
		// s.
		DressingScene again = GameController.SharedInstance ().InstantiateDressingScene ();
		again.Show ();
		Engine.Run (7f);
		Assert.False (again.GetComponent<DressingItemManager> ().handImage.gameObject.activeSelf);
	}

	[Fact]
	public void UnlockDialogueTitlesClosesAndSellsUnpaid ()
	{
		DressingItemManager dressing = ToDressing ();
		// Indexed by each DressType's integer value, so the entries must line up with that enum's
		// numbering; the tenth type gets an empty title.
		string[] titles = { "Gifts", "Dresses", "Hairs", "Glasses", "Masks", "Shoes", "Hats", "Necklaces", "Bags", "" };
		foreach (DressingCharacter.DressType type in Enum.GetValues (typeof(DressingCharacter.DressType))) {
			dressing.showUnlockDialogue (type);
			Assert.Equal (titles [(int)type], dressing.unlockDialogueTitle.text);
			Assert.Equal ("Unlock All " + titles [(int)type] + "?", dressing.unlockDialogueDescription.text);
		}
		Engine.Run (0.5f);
		// Each call overwrites the texts; the dialogue scales in within 0.5 s and the close button
		// shrinks it back to zero within 1.1 s.
		Assert.Equal (Vector3.one, dressing.unlockDialogue.localScale);
		Host.Tap ("CloseButton");
		Engine.Run (1.1f);
		Assert.Equal (Vector3.zero, dressing.unlockDialogue.localScale);

		dressing.showUnlockDialogue (DressingCharacter.DressType.HAT);
		Engine.Run (0.5f);
		// An unpaid purchase closes the dialogue but unlocks nothing, so hat 4 still shows its
		// badge.
		Assert.Contains ("purchase com.sks.dreamydoll.everything unpaid", Printed (() => Host.Tap ("UnlockEverythingButton")));
		Engine.Run (0.5f);
		Assert.Equal (Vector3.zero, dressing.unlockDialogue.localScale);
		Host.Tap ("HatButton");
		Engine.Run (1f);
		Assert.True (Badges () [4]);
	}

	[Fact]
	public void AccessoriesDragAndCrossTakesThemOff ()
	{
		ToDressing ();
		Dress ("HatButton", 1);
		Transform hat = Host.Find ("hatImage");
		Vector3 start = hat.position;
		Host.Drag ("hatImage", 50);
		// A drag of 50 moves the hat by 10 along x only; comparing to 3 decimal places absorbs
		// float rounding.
		Assert.Equal (start.x + 10, hat.position.x, 3);
		Assert.Equal (start.y, hat.position.y);
		Transform cross = Host.Find ("hatImage/CrossBtn");
		// The cross appears with the drag and shrinks away after 5 s, yet tapping it still takes
		// the hat off.
		Assert.Equal (Vector3.one, cross.localScale);
		Engine.Run (5f);
		Assert.Equal (Vector3.zero, cross.localScale);
		Host.Tap ("hatImage/CrossBtn");
		Assert.False (hat.gameObject.activeSelf);
	}
}
