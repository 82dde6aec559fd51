/*
 * Keeps the three scene templates and makes each scene on demand as a copy parented under itself,
 * showing a main menu copy at Start. Awake stores the instance that SharedInstance returns, so
 * other scripts reach it only after Awake has run. Scene destruction also goes through it, and
 * reward video requests are passed on to AdController.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
	// One eye colour a character; the character's number is the index.
	public static Color[] characterEyeColors = {
		new Color (0.30f, 0.55f, 0.90f),
		new Color (0.35f, 0.70f, 0.35f),
		new Color (0.55f, 0.35f, 0.20f),
		new Color (0.60f, 0.40f, 0.80f),
		new Color (0.20f, 0.60f, 0.60f)
	};

	public string selectedCharacter = "0";

	public GameObject mainMenuScenePrefab;
	public GameObject washingScenePrefab;
	public GameObject dressingScenePrefab;

	// singleton instance
	private static GameController sharedInstance;

	void Awake () {
		sharedInstance = this;
	}

	public static GameController SharedInstance () {
		return sharedInstance;
	}

	void Start () {
		InstantiateMainMenuScene ().Show ();
	}

	public CharacterSelectionScene InstantiateMainMenuScene () {
		return InstantiateScene (mainMenuScenePrefab).GetComponent<CharacterSelectionScene> ();
	}

	public WashingScene InstantiateWashingScene () {
		return InstantiateScene (washingScenePrefab).GetComponent<WashingScene> ();
	}

	public DressingScene InstantiateDressingScene () {
		return InstantiateScene (dressingScenePrefab).GetComponent<DressingScene> ();
	}

	// Each scene is a copy of its prefab under the controller.
	GameObject InstantiateScene (GameObject prefab) {
		GameObject scene = Instantiate (prefab) as GameObject;
		scene.transform.SetParent (transform);
		return scene;
	}

	/// <summary>
	/// Unity's Destroy takes effect after the current update, so a caller may make and show the
	/// next scene before the old one disappears.
	/// </summary>
	public void DestroyMe (GameObject go) {
		Destroy (go);
	}

	public bool showRewardedVideos () {
		return AdController.SharedInstance ().ShowBestRewardedVideo ();
	}
}
