using UnityEngine;

public class InventoryController {
	const string Key_Everything = "com.sks.dreamydoll.everything";
	const string Key_RemoveAds = "com.sks.dreamydoll.removeads";

	// Once everything is bought, every character and item key and the ads key count as unlocked.
	public static bool GetPrefs (string key) {
		return PlayerPrefs.GetInt (key, 0) == 1 || PlayerPrefs.GetInt (Key_Everything, 0) == 1;
	}

	public static void SetPrefs (string key, bool value) {
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}

	public static bool isRemoveAdsUnLocked () {
		return GetPrefs (Key_RemoveAds);
	}

	// An unpaid purchase changes nothing.
	public static void PurchaseEverything () {
		if (AppStore.Purchase (Key_Everything)) {
			SetPrefs (Key_Everything, true);
		}
	}
}
