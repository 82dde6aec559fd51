/*
 * Tests for the splash screen: which sprite it picks for the screen shape, and that the menu
 * follows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SplashPicksTallSpriteThenShowsMenu ()
	{
		Application.LoadLevel ("Splash");
		Engine.Step ();
		Assert.Equal ("iPhone", Get<Image> ("splashImage").sprite.name);
		Engine.Run (1.5f);
		Assert.Null (Host.Find ("Splash"));
		Assert.NotNull (Host.Find ("mainMenuScenePrefab(Clone)"));
	}

	// Exactly 3:2 is not taller than 3:2.
	[Fact]
	public void SplashKeepsDefaultSpriteUpToThreeByTwo ()
	{
		// 1920 / 1280 = 1.5, the boundary, so the default sprite is kept with an aspect ratio of
		// 1.
		Screen.width = 1280;
		Screen.height = 1920;
		Application.LoadLevel ("Splash");
		Engine.Step ();
		Assert.Equal ("Default", Get<Image> ("splashImage").sprite.name);
		Assert.Equal (1f, Get<AspectRatioFitter> ("splashImage").aspectRatio);
	}
}
