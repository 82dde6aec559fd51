/*
 * Shows the dressing screen. When dressing completes, it marks the game finished and scales in the
 * home button; on home, it swaps itself for a new main menu, with an ad unless ads are removed.
 */
using UnityEngine;
using DG.Tweening;

public class DressingScene : MonoBehaviour {
	public Transform homeButton;

	public void Show () {
		gameObject.SetActive (true);
	}

	// The game counts as finished, and the home button comes in.
	public void OnDressingCompleted () {
		CharacterSelectionScene.SethaveCompletedGameOnce ();
		homeButton.gameObject.SetActive (true);
		homeButton.DOScale (1f, 0.5f).SetEase (Ease.OutBack);
	}

	public void OnClickMainMenu () {
		SoundController.SharedController ().PlayButtonSound ();
		GameController.SharedInstance ().InstantiateMainMenuScene ().Show ();
		GameController.SharedInstance ().DestroyMe (gameObject);
		if (!InventoryController.isRemoveAdsUnLocked ()) {
			AdController.SharedInstance ().ShowReturnToMainMenuAd ();
		}
	}
}
