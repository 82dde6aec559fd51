/*
 * Runs a face-washing mini-game in which the player must use the tools in cleaningItems in a fixed
 * order, tracked by currentCleaningItemIndex: pimple remover, soap, shampoo, then cucumber. Clicks
 * are gated by isCleaning and isShowering. Soap and shampoo play a drop animation and then let
 * drag events raise an overlay's alpha until full, which arms the shower. The shower fades bubbles
 * in, the towel rubs them away, and OnTowelComplete pulses the next tool. Six pimple clicks end
 * the first step, and the cucumber step reveals the next-scene button. Update blinks the eyes on a
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class WashingScene : MonoBehaviour {
	/// <summary>
	/// Seconds the eyes stay open between blinks, while EYE_CLOSING_TIME is how long each blink
	/// lasts.
	/// </summary>
	const float EYE_OPENING_TIME = 3f;
	const float EYE_CLOSING_TIME = 0.5f;

	public Image characterImage;

	public Transform nextSceneButton;
	public Transform homeButton;

	public RectTransform cabinet;
	public RectTransform tub;

	public RectTransform toolsContainer;
	public Image panel;
	public ProgressBar progressbar;
	public GameObject starParticles;
	public GameObject starParticles2;

	public Image[] cleaningItems;

	public Image handImage;

	public Image hairBubblesImage;
	public Image eyesImage;
	public Image eyesCocumber;

	public Transform[] soapSpots;
	public Image soapOnFace;
	public Image dirtOnFace;

	public Image shampooDirtOnFace;
	public Transform[] shampoSpots;
	public Image shampoOnFace;

	public Transform firstPimpleSpot;
	public Transform[] pimpleSpots;

	public Image showerImage;
	public ParticleSystem showerParticles;
	public AudioSource showerAudioSource;
	public Image towelImage;
	public Transform rubPositions;

	/// <summary>
	/// Index into cleaningItems of the only tool OnClickCleaningItem accepts. Soap and shampoo
	/// advance it as soon as they are clicked, the pimple step advances it after six pimples, and
	/// the cucumber step never advances it.
	/// </summary>
	int currentCleaningItemIndex;
	int totalPimplesRomoved;

	Vector3 startingPositionOfPimpleRemover;

	/// <summary>
	/// isShowering is set as soon as a rub finishes, not only while water runs, and is cleared by
	/// OnTowelComplete; while it is true no tool can start.
	/// </summary>
	bool isShowering;
	bool shouldRubSoap;
	bool shouldRubShampo;
	bool shouldShowerAfterSoap;
	bool shouldShowerAfterShampo;
	bool canTowel;
	bool isCleaning;
	bool isEyesClosed;

	/// <summary>
	/// _t is elapsed time while the eyes are not held shut, and timeToTakeActionOnEye is the
	/// absolute _t of the next blink toggle.
	/// </summary>
	float _t;
	float timeToTakeActionOnEye = EYE_OPENING_TIME;
	bool isEyeOpened = true;
	bool isPimpleRemoverAlreadySelected;

	/// <summary>
	/// Puts the panel, buttons, cabinet and tub at their hidden starting values so that
	/// ShowAnimations tweens from them.
	/// </summary>
	void Awake () {
		ResetAnimations();
	}

	// Use this for initialization
	void Start () {
		// The selected character string is used both as a Resources sprite name and, through
		// int.Parse, as an index into characterEyeColors, so it must be numeric.
		string imageName = GameController.SharedInstance().selectedCharacter;
		characterImage.sprite = Resources.Load<Sprite>("WashingCharacters/" + imageName);

		eyesImage.color = GameController.characterEyeColors[int.Parse(imageName)];

		// The banner appears after five seconds unless remove-ads is unlocked; OnDisable hides it
		// again.
		Invoke("ShowBannerAd",5f);
	}

	void ShowBannerAd(){
		if (!InventoryController.isRemoveAdsUnLocked ()) {
			AdController.SharedInstance ().ShowAdmobBanner ();
		}
	}

	void OnDisable(){
		AdController.SharedInstance ().HideAdmobBanner ();
	}

	public void Show () {
		gameObject.SetActive (true);
		ShowAnimations ();
	}

	/// <summary>
	/// Each tween's delay is the running total: panel fades 0 to 0.5 s, cabinet slides 0.5 to 1 s,
	/// tub 1 to 1.5 s, home button 1.5 to 2 s, and the first tool starts pulsing at 2 s.
	/// </summary>
	void ShowAnimations () {
		float animationTime = 0;
		float timeOffset = 0.5f;

		panel.DOFade (0f, timeOffset).SetEase (Ease.Linear).OnComplete (() => {
			Destroy (panel.gameObject);
		});
		animationTime += timeOffset;

		cabinet.DOAnchorPos (new Vector2 (-83f, -61f), timeOffset).SetEase (Ease.OutQuad).SetDelay(animationTime);
		animationTime += timeOffset;

		tub.DOAnchorPos (new Vector2 (0f, 140f), timeOffset).SetEase (Ease.OutQuad).SetDelay(animationTime);
		animationTime += timeOffset;

		// The x scale of -1 shows the home button mirrored.
		homeButton.DOScale (new Vector3 (-1f, 1f, 1f), timeOffset).SetEase (Ease.OutBack).SetDelay(animationTime);
		animationTime += timeOffset;
		// Every pulse tween in this class, including the shower button's, uses the id
		// CleaningScale, so one DOTween.Kill call stops whichever pulse is running.
		cleaningItems[currentCleaningItemIndex].transform.DOScale (1.3f, 1f).SetEase(Ease.InOutSine).SetLoops (-1, LoopType.Yoyo).SetId("CleaningScale").SetDelay(animationTime);
	}

	void ResetAnimations () {
		panel.color = Color.black;
		homeButton.localScale = Vector3.zero;
		cabinet.anchoredPosition = new Vector2 (-400f, -61f);
		tub.anchoredPosition = new Vector2 (0f, -1000f);
	}

	void Update () {
		if (!isEyesClosed) {
			// Example: the first toggle happens at _t 3, hiding the open eye and moving the
			// threshold to 3.5; at 3.5 the eye reopens and the threshold becomes 6.5.
			if (_t >= timeToTakeActionOnEye) {
				isEyeOpened = !isEyeOpened;

				timeToTakeActionOnEye += isEyeOpened ? EYE_OPENING_TIME : EYE_CLOSING_TIME;
				eyesImage.gameObject.SetActive (!isEyeOpened);
			}
			_t += Time.deltaTime;
		}
		else {
			// While the cucumber holds the eyes shut, _t stops advancing, so the blink timer
			// resumes in the same phase afterwards.
			eyesImage.gameObject.SetActive (isEyesClosed);
		}

	}

	public void OnClickMainMenu () {
		SoundController.SharedController ().PlayButtonSound ();
		// The main menu is created and shown before this scene is destroyed, and the game-over ad
		// is requested afterwards.
		GameController.SharedInstance ().InstantiateMainMenuScene ().Show ();
		GameController.SharedInstance ().DestroyMe (gameObject);
		if (!InventoryController.isRemoveAdsUnLocked ()) {
			AdController.SharedInstance ().ShowGameOverAd ();
		}
	}

	public void OnClickNextScene () {
		SoundController.SharedController ().PlayFX (SoundController.SharedController ().WhooshSound);
		GameController.SharedInstance ().InstantiateDressingScene ().Show ();
		GameController.SharedInstance ().DestroyMe (gameObject);
		if (!InventoryController.isRemoveAdsUnLocked ()) {
			AdController.SharedInstance ().ShowUnityAd ();
		}
	}

	/// <summary>
	/// The button sound plays even when the click is ignored because the tool is not current or a
	/// step or shower is still running.
	/// </summary>
	public void OnClickCleaningItem (int cleaningItemIndex) {
		SoundController.SharedController ().PlayButtonSound ();

		// isCleaning stays true until the chosen step finishes: the end of rubbing for soap and
		// shampoo, the sixth pimple, or the cucumber animation.
		if (!isShowering && !isCleaning && currentCleaningItemIndex == cleaningItemIndex) {
			isCleaning = true;
			DOTween.Kill ("CleaningScale");
			cleaningItems [currentCleaningItemIndex].transform.localScale = Vector3.one;

			switch (cleaningItemIndex) {
			case 0:
				OnClickPimpleRemover ();
				break;
			case 1:
				OnClickSoap ();
				// Advancing now means that OnTowelComplete, after the shower and towel, pulses the
				// following tool.
				currentCleaningItemIndex++;
				break;
			case 2:
				OnClickShampo ();
				currentCleaningItemIndex++;
				break;
			case 3:
				OnClickCocumber ();
				break;
			}
		}
	}

	/// <summary>
	/// Timeline in seconds: 0 to 1, the tool rises above spot 0, turns 300 degrees and doubles in
	/// size; 1 to 2, spot 0 drops in; then it repeats for spot 2 and spot 1; 6 to 7, the tool
	/// returns, and after that rubbing is enabled.
	/// </summary>
	void OnClickSoap () {
		// Prepare To soap
		Vector3 initialPosition = cleaningItems [currentCleaningItemIndex].transform.position;
		// Removing the Button stops the tool from being clicked again.
		Destroy (cleaningItems [currentCleaningItemIndex].GetComponent<Button> ());
		float animationTime = 0f;
		Vector3 moveVector = soapSpots[0].position;
		moveVector.y += 2.5f;
		cleaningItems [currentCleaningItemIndex].transform.DOMove (moveVector, 1f).SetEase (Ease.OutQuad);

		cleaningItems [currentCleaningItemIndex].transform.DORotate (new Vector3 (0f, 0f, 300f),1f).SetEase (Ease.OutQuad);

		cleaningItems [currentCleaningItemIndex].transform.DOScale (2f, 1f).SetEase (Ease.OutQuad);
		animationTime++;

		Vector3 moveVector2 = soapSpots [0].position;
		// Each spot is lifted 2.5 units now and tweened back to where it was, and it is activated
		// only when its drop starts.
		soapSpots [0].position = moveVector2 + Vector3.up*2.5f;
		soapSpots [0].DOMove (moveVector2, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnStart (() => {
			soapSpots [0].gameObject.SetActive (true);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().DrippingDropSound);
		});
		animationTime++;
		moveVector = soapSpots [2].position;
		moveVector.y += 2.5f;
		cleaningItems [currentCleaningItemIndex].transform.DOMove (moveVector, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime);
		animationTime++;
		moveVector2 = soapSpots [2].position;
		soapSpots [2].position = moveVector2 + Vector3.up*2.5f;
		soapSpots [2].DOMove (moveVector2, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnStart (() => {
			soapSpots [2].gameObject.SetActive (true);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().DrippingDropSound);
		});
		animationTime++;
		moveVector = soapSpots [1].position;
		moveVector.y += 2.5f;
		cleaningItems [currentCleaningItemIndex].transform.DOMove (moveVector, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime);
		animationTime++;
		moveVector2 = soapSpots [1].position;
		soapSpots [1].position = moveVector2 + Vector3.up*2.5f;
		soapSpots [1].DOMove (moveVector2, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnStart (() => {
			soapSpots [1].gameObject.SetActive (true);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().DrippingDropSound);
		});
		animationTime++;

		cleaningItems [currentCleaningItemIndex].transform.DOMove (initialPosition, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime);
		cleaningItems [currentCleaningItemIndex].transform.DOScale (1f, 1f).SetEase (Ease.InQuad).SetDelay (animationTime);
		cleaningItems [currentCleaningItemIndex].transform.DORotate (Vector3.zero,1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnComplete (() => {
			// Enables the drag handlers in OnDrag and shows a hand hint that runs two 0.5 s moves
			// with four yoyo loops, about four seconds, before hiding.
			shouldRubSoap = true;
			progressbar.ShowProgressBar ();

			handImage.gameObject.SetActive (true);
			handImage.transform.position = new Vector3 (1f, 1f, 0f);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().RubRubSound);

			Sequence mySequence = DOTween.Sequence ();
			mySequence.Append (handImage.transform.DOMove (new Vector3 (-1f, -1f, 0f), 0.5f).SetEase (Ease.Linear))
				.Append (handImage.transform.DOMove (new Vector3 (1f, 1f, 0f), 0.5f).SetEase (Ease.Linear))
				.OnComplete (() => {
					handImage.gameObject.SetActive (false);
				})
				.SetLoops (4, LoopType.Yoyo).Play ();
		 });
	}

	/// <summary>
	/// Follows the same seven-second drop timeline as OnClickSoap but with shampoSpots, and shows a
	/// fullscreen ad first unless remove-ads is unlocked.
	/// </summary>
	void OnClickShampo () {
		if (!InventoryController.isRemoveAdsUnLocked ()) {
			AdController.SharedInstance ().ShowBestFullscreenAd ();
		}

		// Preapre for Shampo
		Destroy (cleaningItems [currentCleaningItemIndex].GetComponent<Button> ());
		Vector3 initialPosition = cleaningItems [currentCleaningItemIndex].transform.position;
		float animationTime = 0f;
		Vector3 moveVector = shampoSpots [0].position;
		moveVector.y += 2.5f;
		cleaningItems [currentCleaningItemIndex].transform.DOMove (moveVector, 1f).SetEase (Ease.OutQuad);
		cleaningItems [currentCleaningItemIndex].transform.DORotate (new Vector3 (0, 0, 300f), 1f).SetEase (Ease.OutQuad);
		// This scale tween sets no ease, so it uses DOTween's default ease.
		cleaningItems [currentCleaningItemIndex].transform.DOScale (2f, 1f);
		animationTime++;
		Vector3 moveVector2 = shampoSpots [0].position;
		shampoSpots [0].position = moveVector2 + Vector3.up*2.5f;
		shampoSpots [0].DOMove (moveVector2, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnStart (() => {
			shampoSpots [0].gameObject.SetActive (true);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().DrippingDropSound);
		});
		animationTime++;
		moveVector = shampoSpots [2].position;
		moveVector.y += 2.5f;
		cleaningItems [currentCleaningItemIndex].transform.DOMove (moveVector, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime);
		animationTime++;
		moveVector2 = shampoSpots [2].position;
		shampoSpots [2].position = moveVector2 + Vector3.up*2.5f;
		shampoSpots [2].DOMove (moveVector2, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnStart (() => {
			shampoSpots [2].gameObject.SetActive (true);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().DrippingDropSound);
		});
		animationTime++;
		moveVector = shampoSpots [1].position;
		moveVector.y += 2.5f;
		cleaningItems [currentCleaningItemIndex].transform.DOMove (moveVector, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime);
		animationTime++;
		moveVector2 = shampoSpots [1].position;
		shampoSpots [1].position = moveVector2 + Vector3.up*2.5f;
		shampoSpots [1].DOMove (moveVector2, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnStart (() => {
			shampoSpots [1].gameObject.SetActive (true);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().DrippingDropSound);
		});
		animationTime++;

		cleaningItems [currentCleaningItemIndex].transform.DOMove (initialPosition, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime);
		cleaningItems [currentCleaningItemIndex].transform.DOScale (1f, 1f).SetEase (Ease.InQuad).SetDelay (animationTime);
		cleaningItems [currentCleaningItemIndex].transform.DORotate (Vector3.zero, 1f).SetEase (Ease.OutQuad).SetDelay (animationTime).OnComplete (() => {
			shouldRubShampo = true;
			progressbar.ShowProgressBar ();

			handImage.gameObject.SetActive (true);
			handImage.transform.position = new Vector3 (2f, 2f, 0f);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().RubRubSound);
			Sequence mySequence = DOTween.Sequence ();
			mySequence.Append (handImage.transform.DOMove (new Vector3 (-1f, -1f, 0f), 0.5f).SetEase (Ease.Linear))
				.Append (handImage.transform.DOMove (new Vector3 (1f, 1f, 0f), 0.5f).SetEase (Ease.Linear))
				.OnComplete (() => {
					handImage.gameObject.SetActive (false);
				})
				.SetLoops (4, LoopType.Yoyo).Play ();
		});
	}

	/// <summary>
	/// Public, so it can also be reached without OnClickCleaningItem; the guard lets it run once
	/// and only during the first step, and a direct call leaves isCleaning unchanged.
	/// </summary>
	public void OnClickPimpleRemover () {
		if (currentCleaningItemIndex != 0 || isPimpleRemoverAlreadySelected) {
			return;
		}
		isPimpleRemoverAlreadySelected = true;
		DOTween.Kill ("CleaningScale");
		cleaningItems [currentCleaningItemIndex].transform.localScale = Vector3.one;
		Destroy (cleaningItems [currentCleaningItemIndex].GetComponent<Button> ());
		cleaningItems [currentCleaningItemIndex].raycastTarget = false;
		// SetParent keeps the world position here, so the recorded start position still matches
		// the spot on screen.
		cleaningItems [currentCleaningItemIndex].GetComponent<RectTransform> ().SetParent (toolsContainer);
		// OnClickPimple sends the tool back to this position after the sixth pimple.
		startingPositionOfPimpleRemover = cleaningItems [currentCleaningItemIndex].transform.position;
		int animationTime = 0;
		Vector3 moveVector = firstPimpleSpot.position;
		moveVector.x += 1f;
		cleaningItems [currentCleaningItemIndex].transform.DOMove (moveVector, 1f).SetEase (Ease.OutQuad);
		animationTime++;
		// hand instruction
		handImage.transform.position = firstPimpleSpot.position;
		// After the 1 s approach, the hand hint pulses four times at 0.5 s each over the first
		// pimple and then hides.
		handImage.transform.DOScale(1.2f, 0.5f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutQuad).OnStart( () => {
			handImage.gameObject.SetActive (true);
		}).SetDelay (animationTime).OnComplete (() => {
			handImage.gameObject.SetActive (false);
		});
	}

	/// <summary>
	/// The cucumber grows and moves onto the eyes over 2 s, then shrinks away from 5 s to 5.5 s;
	/// the two scale tweens do not overlap.
	/// </summary>
	void OnClickCocumber () {
		Destroy (cleaningItems [currentCleaningItemIndex].GetComponent<Button> ());
		// Pauses blinking in Update and keeps the eye image shown until the cucumber has left.
		isEyesClosed = true;
		eyesCocumber.transform.DOScale (2f, 2f).SetEase (Ease.Linear);
		eyesCocumber.transform.DOMove (eyesImage.transform.position, 2f).SetEase (Ease.OutQuad);
		eyesCocumber.GetComponent<RectTransform> ().SetParent (toolsContainer);
		eyesCocumber.transform.DOScale (0f, 0.5f).SetEase (Ease.InBack).SetDelay (5f).OnComplete (() => {
			// Enable eye
			starParticles.transform.position = eyesImage.transform.position;
			// Turning the particle object off and on again restarts its effect.
			starParticles.SetActive (false);
			starParticles.SetActive (true);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().SprinkleSound);
			
			isEyesClosed = false;
			eyesImage.gameObject.SetActive (isEyesClosed);

			isCleaning = false;
			// This is the last step, so the index is not advanced and the next-scene button
			// appears.
			OnWashingCompleted();
		});
	}

	/// <summary>
	/// The next button grows in while home shrinks away, then bobs between one unit left and its
	/// own position forever.
	/// </summary>
	void OnWashingCompleted () {
		nextSceneButton.gameObject.SetActive (true);
		nextSceneButton.DOScale (1f, 0.5f).SetEase (Ease.OutBack);
		homeButton.DOScale (0f, 0.5f).SetEase(Ease.InBack);
		Vector3 position = nextSceneButton.position;
		Vector3 moveVector = position;
		moveVector.x -= 1f;
		nextSceneButton.position = moveVector;
		nextSceneButton.DOMove (position, 1f).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo);
	}

	/// <summary>
	/// There are three cases. After soap, the soap and dirt fade out. When idle, the shower plays
	/// with nothing to remove. After shampoo, the shampoo layers fade out. A shower already running
	/// matches none of these, so the click does nothing.
	/// </summary>
	public void OnClickShower () {
		bool shouldShower = false;
		float timeToRemove = 5f;
		if (shouldShowerAfterSoap) {
			shouldShowerAfterSoap = false;
			shouldShower = true;
			soapOnFace.DOFade (0f, timeToRemove);
			dirtOnFace.DOFade (0f, timeToRemove).OnComplete ( () => {
				Destroy (dirtOnFace.gameObject);
			});
			DOTween.Kill ("CleaningScale");
			showerImage.transform.localScale = Vector3.one;
		}
		else {
			// This branch is reached only if the soap flag is clear; it also stops the current
			// tool's pulse, which OnTowelComplete restarts.
			if (!isShowering && !isCleaning) {
				shouldShower = true;
				DOTween.Kill ("CleaningScale");
				cleaningItems [currentCleaningItemIndex].transform.localScale = Vector3.one;
			}
			else {
				// Reached only while isShowering or isCleaning is true, which includes the time
				// after shampoo rubbing has finished.
				if (shouldShowerAfterShampo) {
					shouldShowerAfterShampo = false;
					shouldShower = true;
					DOTween.Kill ("CleaningScale");
					showerImage.transform.localScale = Vector3.one;
					shampooDirtOnFace.DOFade (0f, timeToRemove).OnComplete ( () => {
						Destroy (shampooDirtOnFace.gameObject);
					});
					shampoOnFace.DOFade (0f, timeToRemove).OnComplete ( () => {
						Destroy (shampoOnFace.gameObject);
					});
				}
			}
		}

		if (shouldShower) {
			SoundController.SharedController ().PlayButtonSound ();
			isShowering = true;
			// In every case the bubbles fade to full over 5 s, and that completion ends the
			// shower.
			hairBubblesImage.DOFade (1f, timeToRemove).SetEase (Ease.Linear).OnComplete (OnShowerComplete);
			showerParticles.Play ();
			showerAudioSource.Play ();
		}
	}

	public void OnShowerComplete () {
		canTowel = true;
		// The towel pulses under its own id so that killing CleaningScale does not stop it.
		towelImage.transform.DOScale (1.3f, 1f).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo).SetId ("TowelScale");
		showerParticles.Stop ();
		showerAudioSource.Stop ();
	}

	public void OnClickTowel () {
		if (canTowel) {
			canTowel = false;
			DOTween.Kill ("TowelScale");
			towelImage.transform.DOScale (2f, 0.5f);
			towelImage.GetComponent<RectTransform> ().SetParent (toolsContainer);
			// The bubbles clear over 5 s, after which the sparkle plays and the looping sound is
			// stopped.
			hairBubblesImage.DOFade (0f, 5f).SetEase (Ease.Linear).OnComplete (() => {
				PlayStarParticles2();
				SoundController.SharedController ().soundAudioSourceLoop.Stop ();
			});
			// The rub lasts 4 s and then calls OnTowelComplete; at 4.5 s the towel returns to the
			// position read here, before the rub moved it, and shrinks back to normal size.
			RubTowel (4f).Play ().OnComplete (OnTowelComplete);
			towelImage.transform.DOMove (towelImage.transform.position, 0.5f).SetEase (Ease.OutQuad).SetDelay (4.5f);
			towelImage.transform.DOScale (1f, 0.5f).SetEase (Ease.InQuad).SetDelay (4.5f);
			SoundController.SharedController().PlayFXLoop (SoundController.SharedController().TowelRubSound, 0.5f);
			SoundController.SharedController ().PlayButtonSound ();
		}
	}

	/// <summary>
	/// Splits the time evenly over the children of rubPositions in child order; for example, 4 s
	/// and 4 children give 1 s per leg. With no children the sequence is empty, and the caller must
	/// play it.
	/// </summary>
	Sequence RubTowel (float time) {
		int positionCount = rubPositions.childCount;
		Sequence rubSequence = DOTween.Sequence ();
		for (int i = 0; i < positionCount; i++) {
			rubSequence.Append (towelImage.transform.DOMove (rubPositions.GetChild (i).position, time/positionCount).SetEase (Ease.Linear));
		}
		rubSequence.SetEase (Ease.Linear);
		return rubSequence;
	}

	/// <summary>
	/// Because soap and shampoo advanced the index when clicked, this pulses the following tool;
	/// after a plain shower started while idle, it pulses the same tool again.
	/// </summary>
	public void OnTowelComplete () {
		isShowering = false;
		SoundController.SharedController ().soundAudioSourceLoop.Stop ();
		cleaningItems [currentCleaningItemIndex].transform.DOScale (1.3f, 1f).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo).SetId ("CleaningScale");
	}

	public void OnClickPimple (Transform t) {
		// Counts only while the remover is active in step 0, so after the sixth pimple advances
		// the index, further clicks are ignored.
		if (currentCleaningItemIndex == 0 && isPimpleRemoverAlreadySelected) {
			// Kills the remover's running tweens, including its first approach, so the new move is
			// not overridden.
			cleaningItems [currentCleaningItemIndex].transform.DOKill ();
			cleaningItems [currentCleaningItemIndex].transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, -10f));
			cleaningItems [currentCleaningItemIndex].transform.DOMove (t.position, 0.5f).SetEase (Ease.OutQuad).OnComplete (() => {
				SoundController.SharedController ().PlayFX (SoundController.SharedController ().PimpleRemoveSound);
				// Four yoyo loops of 0.25 s wiggle the tool between -10 and 10 degrees once it
				// arrives at 0.5 s.
				cleaningItems [0].transform.DORotate (new Vector3 (0f, 0f, 10f), 0.25f).SetEase (Ease.Linear).SetLoops (4, LoopType.Yoyo);
			});

			// The delay lets the remover arrive before the pimple shrinks.
			t.DOScale (0f, 0.5f).SetDelay (0.75f);

			totalPimplesRomoved++;

			if (totalPimplesRomoved >= 6) {
				// After the sixth removal, the remover waits 2 s, then sparkles and returns; soap
				// becomes clickable at once, while its pulse starts after 5 s.
				cleaningItems [currentCleaningItemIndex].transform.DOMove (startingPositionOfPimpleRemover, 1f).SetEase (Ease.OutQuad).SetDelay (2f).OnStart ( () => {
					PlayStarParticles2();
				});

				currentCleaningItemIndex++;

				cleaningItems [currentCleaningItemIndex].transform.DOScale (1.3f, 1f).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo).SetId ("CleaningScale").SetDelay (5f);
				isCleaning = false;


				foreach (Transform pimpleSpot in pimpleSpots) {
					// Unity's null check skips entries that are unassigned or destroyed.
					if (pimpleSpot != null) {
						pimpleSpot.DOScale (0f, 0.5f).SetDelay (0.75f);
					}
				}
			}
		}
	}

	public void OnDragBegin (BaseEventData data) {
		if (shouldRubSoap || shouldRubShampo) {
			SoundController sc = SoundController.SharedController (); 
			// The scrub loop plays only during a rub phase, and OnDragEnd stops the looping sound
			// in every case.
			sc.PlayFXLoop (sc.ScrubbingSound, 0f);
		}
	}

	public void OnDrag (BaseEventData data) {
		// Each drag event adds 1/120 alpha, so an overlay that starts at alpha 0 fills after about
		// 120 events while the spots fade by the same step.
		float alphaValue = 0.0083333333333f;
		if (shouldRubSoap) {
			Color soapAlpha = soapOnFace.color;
			soapAlpha.a += alphaValue;
			soapOnFace.color = soapAlpha;

			// Every spot takes spot 0's colour minus one step, so all spots fade together.
			Color specksAlpha = soapSpots [0].transform.GetComponent<Image> ().color;
			specksAlpha.a -= alphaValue;

			foreach (Transform soapSpot in soapSpots) {
				soapSpot.transform.GetComponent<Image> ().color = specksAlpha;
			}

			progressbar.UpdateProgressBar (soapOnFace.color.a);

			// Hands off to the shower: tools stay blocked through isShowering, the soap branch of
			// OnClickShower is armed, and the shower button pulses under CleaningScale so that
			// OnClickShower's kill stops it.
			if (soapAlpha.a >= 1f) {
				shouldRubSoap = false;
				isCleaning = false;
				isShowering = true;
				shouldShowerAfterSoap = true;
				foreach (Transform soapSpot in soapSpots) {
					Destroy (soapSpot.gameObject);
				}

				showerImage.transform.DOScale (1.1f, 1f).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo).SetId ("CleaningScale");

				SoundController.SharedController ().soundAudioSourceLoop.Stop ();
			}
		}
		else if (shouldRubShampo) {
			Color hairBubbleAlpha = hairBubblesImage.color;
			hairBubbleAlpha.a += alphaValue;
			hairBubblesImage.color = hairBubbleAlpha;
			// The shampoo overlay copies the bubble colour exactly, so both layers reach full
			// alpha together.
			shampoOnFace.color = hairBubbleAlpha;

			Color specksAlpha = shampoSpots [0].transform.GetComponent<Image> ().color;
			specksAlpha.a -= alphaValue;

			foreach (Transform shampoSpot in shampoSpots) {
				shampoSpot.transform.GetComponent<Image> ().color = specksAlpha;
			}

			progressbar.UpdateProgressBar (hairBubblesImage.color.a);

			// Same hand-off as the soap case, but it arms the shampoo branch of OnClickShower.
			if (hairBubbleAlpha.a >= 1f) {
				shouldRubShampo = false;
				isCleaning = false;
				isShowering = true;
				shouldShowerAfterShampo = true;
				foreach (Transform shamposSpot in shampoSpots) {
					Destroy (shamposSpot.gameObject);
				}

				showerImage.transform.DOScale (1.1f, 1f).SetEase (Ease.InOutSine).SetLoops (-1, LoopType.Yoyo).SetId ("CleaningScale");

				SoundController.SharedController ().soundAudioSourceLoop.Stop ();
			}
		}
	}

	public void OnDragEnd (BaseEventData data) {
		SoundController.SharedController ().soundAudioSourceLoop.Stop ();
	}

	void PlayStarParticles2 () {
		// Turning the object off and on again restarts the particles each time this is called.
		starParticles2.SetActive (false);
		SoundController.SharedController ().PlayFX (SoundController.SharedController ().ShimmerSound);
		starParticles2.SetActive (true);
	}
}
