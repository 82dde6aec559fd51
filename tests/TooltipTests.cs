/*
 * Runs a tooltip test from the menu, making each tooltip under the "tooltips" object. It checks
 * each tooltip right after Configure and again 0.5 s after Show.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TooltipTests : GameTest
{
	// Each orientation mirrors the bubble (child 0); Show grows the tooltip to the same scale.
	[Fact]
	public void OrientationsMirrorAndAutoHideDestroys ()
	{
		StartToMenu ();
		Transform parent = Host.Find ("tooltips");
		Vector3[] scales = { new Vector3 (-1, -1, 1), new Vector3 (1, -1, 1), new Vector3 (-1, 1, 1), Vector3.one };
		for (int i = 0; i < 4; i++) {
			// Casting i to Tooltip.Orientation pairs the enum's first four values with the scales
			// array, in order.
			Tooltip tooltip = Tooltip.getInstance (parent).Configure ("Hi", (Tooltip.Orientation)i);
			Assert.Equal (scales [i], tooltip.transform.GetChild (0).localScale);
			Assert.Equal (0, tooltip.transform.localScale.x);
			Assert.Equal ("Hi", tooltip.transform.GetChild (0).GetComponent<Text> ().text);
			tooltip.Show (new Vector3 (1, 2, 0));
			Engine.Run (0.5f);
			Assert.Equal (scales [i], tooltip.transform.localScale);
			Assert.Equal (new Vector3 (1, 2, 0), tooltip.transform.position);
		}

		// Hidden 3 s after Show, then shrinks for 0.375 s.
		Tooltip hiding = Tooltip.getInstance (parent).Configure ("Bye");
		hiding.Show (Vector3.zero, 0, true);
		Engine.Run (3.3f);
		// Unity's equality makes a destroyed object equal null, so this checks that at 3.3 s the
		// tooltip still exists, short of 3 + 0.375 = 3.375 s.
		Assert.True (hiding != null);
		Engine.Run (0.1f);
		// At 3.4 s the shrink has ended, so the tooltip has been destroyed.
		Assert.True (hiding == null);
	}
}
