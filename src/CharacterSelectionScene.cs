/*
 * Runs the character picker screen. Show starts an intro: a black panel fades out, the title drops
 * in, the character slots slide through the list, then the buttons scale in and the panel is
 * destroyed. Only two image slots exist in mainCharcters, and Slide alternates between them,
 * moving one out and loading the next character's sprite into the other. A character at
 * ItemsLockAt or above needs a stored flag; Play on such a character offers a rewarded video,
 * otherwise it hands the sprite name to GameController and opens the washing scene. OnEnable and
 * OnDisable show and hide the banner and pair the ad event subscription.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using AppIntegration;
using Parse;

public class CharacterSelectionScene : MonoBehaviour
{
		public const string isTeddyBearUnlockedPrefs = "isTeddyBearUnlockedPrefs";
		private const string haveCompletedGameOncePrefs = "haveCompletedGameOnce" ;
		private const int ItemsLockAt = 1 ;
		private const int VIDEO_CHILD_INDEX = 1 ;
		private const int Total_Characters = 5;
		private const string Key_Character = "com.sks.dreamydoll.characters";

		public RectTransform unlockDialogue;
		public GameObject rateUsDialogue;
		public GameObject rateSuccessfulDialogue;
		public Image panel;
		public RectTransform title;
		public RectTransform[] buttons;
		public RectTransform unlockDialogueStar;

		private int selectedImage = 0;
		public RectTransform[] mainCharcters;

		private int selectedCharacter = 0;

		/// <summary>
		/// Title's designed resting position, captured in ResetAnimations before the title is moved
		/// off-screen, and used as ShowAnimations' target.
		/// </summary>
		private Vector2 titlePosToMove;

		/// <summary>
		/// Stays false through the intro chain, so a user tap during the intro does not kill the
		/// chain's tweens (DOKill drops their OnComplete) and the chain can finish.
		/// </summary>
		private bool isTweenKillingEnabled = false;

		private void Awake ()
		{
				ResetAnimations ();
		}

		private void OnEnable ()
		{
				AdController.SharedInstance ().ShowAdmobBanner ();
				AdController.SharedInstance ().CacheRewardedVideos ();
				AdController.onRewardedVideoAd += HandleonRewardedVideoAd;
		}

		private void OnDisable ()
		{
				AdController.SharedInstance ().HideAdmobBanner ();
				AdController.onRewardedVideoAd -= HandleonRewardedVideoAd;
		}

		/// <summary>
		/// Delays accumulate: the fade runs 0 to 0.375 s, the title moves 0.375 to 0.75 s, sliding
		/// starts at 0.75 s, buttons 0 and 1 start at 1.75 s, button 2 at 2.125 s, and the panel is
		/// destroyed at 2.5 s.
		/// </summary>
		private void ShowAnimations ()
		{
				float delayTime = 0.375f;
				float Invoketime = 0f;
				panel.DOFade (0f, delayTime).SetEase (Ease.OutQuad).SetDelay (Invoketime);
				Invoketime = Invoketime + delayTime;
				title.DOAnchorPos (titlePosToMove, delayTime).SetEase (Ease.OutBack).SetDelay (Invoketime);
				Invoketime = Invoketime + delayTime;
				Invoke ("SlideCharacters", Invoketime);
				Invoketime = Invoketime + 1f ;
				buttons [0].DOScale (1f, delayTime).SetEase (Ease.OutQuad).SetDelay (Invoketime);
				// Negative x mirrors the shared arrow graphic into a Next arrow; OnClickNext
				// restores this same scale.
				buttons [1].DOScale (new Vector3 (-1, 1, 1), delayTime).SetEase (Ease.OutQuad).SetDelay (Invoketime);
				Invoketime = Invoketime + delayTime;
				buttons [2].DOScale (new Vector3 (1f, 1f, 1), delayTime).SetEase (Ease.OutQuad).SetDelay (Invoketime);
				Invoketime = Invoketime + delayTime;
				Destroy (panel.gameObject, Invoketime);

				Invoke("ShowRateUs", 3);
		}

		/// <summary>
		/// Called from Awake so everything starts hidden before Show triggers ShowAnimations.
		/// </summary>
		private void ResetAnimations ()
		{
				panel.color = Color.black;
				panel.gameObject.SetActive (true);
				foreach (RectTransform item in buttons) {
						item.localScale = Vector3.zero;
				}
				titlePosToMove = title.anchoredPosition;
				title.anchoredPosition = new Vector2 (0f, 1000f);
		}

		public void OnClickNext (RectTransform rt)
		{
				rt.DOKill ();
				rt.localScale = new Vector3 (-1, 1, 1);
				rt.DOShakeScale (0.5f);
				SoundController.SharedController ().PlayFX (SoundController.SharedController ().WhooshSound);
				Slide (false);
		}

		public void OnClickBack (RectTransform rt)
		{
				rt.DOKill ();
				rt.localScale = Vector3.one;
				rt.DOShakeScale (0.5f);
				SoundController.SharedController ().PlayFX (SoundController.SharedController ().WhooshSound);
				Slide ();
		}

		/// <summary>
		/// Ten slides of 0.25 s, each started only after the previous one ends. Sliding left from 0
		/// gives 4,3,2,1,0,4,3,2,1,0, and selectedImage flips ten times, so both end where they
		/// started.
		/// </summary>
		private void SlideCharacters ()
		{
				Slide ().OnComplete (delegate() {
						Slide ().OnComplete (delegate() {
								Slide ().OnComplete (delegate() {
										Slide ().OnComplete (delegate() {
												Slide ().OnComplete (delegate() {
														Slide ().OnComplete (delegate() {
																Slide ().OnComplete (delegate() {
																		Slide ().OnComplete (delegate() {
																				Slide ().OnComplete (delegate() {
																						Slide ().OnComplete (delegate() {
																								isTweenKillingEnabled = true;
																						});
																				});
																		});
																});
														});
												});
										});
								});
						});
				});

		}

		/// <summary>
		/// Returns the incoming slot's tween so callers can chain on its completion.
		/// </summary>
		private Tweener Slide (bool slideLeft = true)
		{
				RectTransform currentItem = mainCharcters [selectedImage];
				// Flips between slot 0 and slot 1.
				selectedImage = 1 - selectedImage;
				RectTransform newItem = mainCharcters [selectedImage];
				if (slideLeft) {
						selectedCharacter--;
						// Wraps left: 0 becomes 4. Sliding right, 4 becomes 5 % 5 = 0.
						if (selectedCharacter < 0) {
								selectedCharacter = Total_Characters - 1;
						}

				} else {
						selectedCharacter++;
						selectedCharacter = selectedCharacter % Total_Characters;
				}
				if (isTweenKillingEnabled) {
						currentItem.DOKill ();
						newItem.DOKill ();
				}

				// Child VIDEO_CHILD_INDEX is the lock/video marker, shown only for characters with
				// no stored unlock flag.
				if (selectedCharacter >= ItemsLockAt && !InventoryController.GetPrefs (Key_Character + selectedCharacter)) {
						newItem.transform.GetChild (VIDEO_CHILD_INDEX).gameObject.SetActive (true);
				} else {
						newItem.transform.GetChild (VIDEO_CHILD_INDEX).gameObject.SetActive (false);
				}

				Sprite sprite = Resources.Load<Sprite> ("DressingCharacters/" + selectedCharacter);
				newItem.GetComponent<Image>().sprite = sprite;
				currentItem.DOAnchorPos ((slideLeft ? -(Vector2.right) : Vector2.right) * 1000f, 0.25f).SetEase (Ease.Linear);

				// The incoming slot starts 1000 units off the opposite side from where the
				// outgoing one leaves, then moves to the centre.
				newItem.anchoredPosition = (slideLeft ? (Vector2.right) : -(Vector2.right)) * 1000f;
				return newItem.DOAnchorPos (Vector2.zero, 0.25f).SetEase (Ease.Linear);
		}

		public void OnClickPlay (RectTransform rt)
		{
				SoundController.SharedController ().PlayButtonSound ();
				// Runs after the shake finishes. A locked character never proceeds on this tap:
				// either a tooltip says no video is available, or the flag is set at once and the
				// player taps Play again.
				rt.DOShakeScale (0.5f).OnComplete (() => {
						bool goNext = true;
						if (selectedCharacter >= ItemsLockAt && !InventoryController.GetPrefs (Key_Character + selectedCharacter)) {
								if (!GameController.SharedInstance ().showRewardedVideos ()) {
										Tooltip.getInstance (transform.GetChild (0)).Configure ("No Video Ad is available.", Tooltip.Orientation.TOP_LEFT).Show (mainCharcters [selectedImage].GetChild (VIDEO_CHILD_INDEX).position);
								} else {
										InventoryController.SetPrefs (Key_Character + selectedCharacter, true);
										mainCharcters [selectedImage].GetChild (VIDEO_CHILD_INDEX).gameObject.SetActive (false);
										SoundController.SharedController ().PlayApplauseEffect ();
								}
								goNext = false;
						}
						if (goNext) {
								// The sprite name, which is the character number, is what
								// DressingCharacter later uses to find the matching shirt.
								GameController.SharedInstance ().selectedCharacter = mainCharcters [selectedImage].GetComponent<Image> ().sprite.name;
								GameController.SharedInstance ().DestroyMe (gameObject);
								GameController.SharedInstance ().InstantiateWashingScene ().Show ();
						}
				});
		}



		public void OnClickTitle (RectTransform rect)
		{
				SoundController.SharedController ().PlayButtonSound ();
				// Killing by id lets repeated taps restart the pulse; four yoyo loops end at scale
				// 1.
				DOTween.Kill ("logoScaling");
				rect.DOScale (1f, 0.125f).SetId ("logoScaling").OnComplete (() => {
						rect.DOScale (1.2f, 0.25f).SetId ("logoScaling").SetEase (Ease.InOutSine).SetLoops (4, LoopType.Yoyo);
				});
		}

		public void Show ()
		{
				transform.SetAsLastSibling ();
				gameObject.SetActive (true);
				ShowAnimations ();
		}

		public void UnlockEverything (RectTransform rt)
		{
				rt.DOShakeScale (0.5f);
				InventoryController.PurchaseEverything ();
				HideDialogue ();
		}

		/// <summary>
		/// With a button, the button shakes before the dialogue closes; the banner returns only
		/// once the dialogue has shrunk.
		/// </summary>
		public void HideDialogue (RectTransform rt = null)
		{
				SoundController.SharedController ().PlayFX (SoundController.SharedController ().DisappearDialogueSound);
				if (rt != null) {
						rt.DOShakeScale (0.5f).OnComplete (() => {
								unlockDialogue.DOScale (0f, 0.5f).SetEase (Ease.InBack).OnComplete (() => {
										AdController.SharedInstance ().ShowAdmobBanner ();
								});
						});
				} else {
						unlockDialogue.DOScale (0f, 0.5f).SetEase (Ease.InBack).OnComplete (() => {
								AdController.SharedInstance ().ShowAdmobBanner ();
						});
				}
				unlockDialogueStar.DOKill ();
		}

		void HandleonRewardedVideoAd (AdStatus status, string mesg)
		{
		}

		public void OnClickMainMenu (RectTransform rt)
		{
				SoundController.SharedController ().PlayButtonSound ();
				rt.DOShakeScale (0.5f);
				GameController.SharedInstance ().InstantiateMainMenuScene ().Show ();
				GameController.SharedInstance ().DestroyMe (gameObject);
				// Main menu is shown before this scene destroys itself; the fullscreen ad is
				// skipped once remove-ads is owned.
				if (!InventoryController.isRemoveAdsUnLocked()) {
						AdController.SharedInstance().ShowChartboostFullscreenAd();
				}

		}


		//Rate Us Dialogue
		public void ShowRateUs(){
			// The key is the constant with "1" appended. The Yes button sets it to 1, so after
			// that the prompt stops appearing.
			if (ParseController.CanShowRatePopup() && haveCompletedGameOnce() && PlayerPrefs.GetInt (isTeddyBearUnlockedPrefs+1) == 0) {
				rateUsDialogue.SetActive (true);
			}
		}

		static bool haveCompletedGameOnce(){
			return PlayerPrefs.GetInt (haveCompletedGameOncePrefs, 0) == 1;
		}

		public static void SethaveCompletedGameOnce() {
			PlayerPrefs.SetInt (haveCompletedGameOncePrefs, 1);
		}

		/// <summary>
		/// Opens the store page, marks the prompt as done, and shows the thank-you dialogue one
		/// second later.
		/// </summary>
		public void NoAdDialogueYesButton(){
			SoundController.SharedController().PlayButtonSound();
			Invoke ("showRateSuccessfulDialogue", 1);
			Application.OpenURL("https://itunes.apple.com/app/id1047212717");
			PlayerPrefs.SetInt (isTeddyBearUnlockedPrefs+1, 1);
			rateUsDialogue.SetActive (false);
		}

		public void NoAdDialogueNoButton(){
			rateUsDialogue.SetActive (false);
		}

		private void showRateSuccessfulDialogue() {
			rateSuccessfulDialogue.SetActive (true);
		}

}
