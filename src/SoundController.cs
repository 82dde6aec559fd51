/*
 * Plays effects as overlapping one-shots on one AudioSource and a single repeating clip on a
 * second AudioSource. Awake stores the instance that SharedController returns, so callers get null
 * until the SoundController object has woken.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {
	public AudioSource soundAudioSource;
	public AudioSource soundAudioSourceLoop;

	public AudioClip ButtonSound;
	public AudioClip ApplauseSound;
	public AudioClip[] FeedBackSounds;
	public AudioClip WhooshSound;
	public AudioClip AppearSound;
	public AudioClip AppearDialogueSound;
	public AudioClip DisappearDialogueSound;
	public AudioClip DrippingDropSound;
	public AudioClip RubRubSound;
	public AudioClip ScrubbingSound;
	public AudioClip TowelRubSound;
	public AudioClip PimpleRemoveSound;
	public AudioClip SprinkleSound;
	public AudioClip ShimmerSound;

	// singleton instance
	private static SoundController sharedInstance;

	void Awake () {
		sharedInstance = this;
	}

	public static SoundController SharedController () {
		return sharedInstance;
	}

	public void PlayFX (AudioClip clip) {
		soundAudioSource.PlayOneShot (clip);
	}

	// The loop source repeats one clip after the delay until it is stopped.
	public void PlayFXLoop (AudioClip clip, float delay) {
		// A source holds one clip, so setting a new clip replaces any loop already set up on that
		// source.
		soundAudioSourceLoop.clip = clip;
		soundAudioSourceLoop.loop = true;
		soundAudioSourceLoop.PlayDelayed (delay);
	}

	public void PlayButtonSound () {
		PlayFX (ButtonSound);
	}

	/// <summary>
	/// The index must lie within FeedBackSounds. The host fills two clips, so only 0 or 1 is valid
	/// there.
	/// </summary>
	public void PlayFeedBackFX (int index) {
		PlayFX (FeedBackSounds [index]);
	}

	public void PlayApplauseEffect () {
		PlayFX (ApplauseSound);
	}
}
