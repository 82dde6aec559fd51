/*
 * Drives a fill-image progress bar that pops in with a scale tween, a sound and a particle burst,
 * then shrinks away with the same effects once progress is full. ShowProgressBar resets the fill
 * to zero and scales the bar up. UpdateProgressBar clamps each value and fires the completion
 * effect only on the update that first takes the fill to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProgressBar : MonoBehaviour {

	public Image progressImage;
	public GameObject starParticles;
	public Transform particlePosition;

	public void UpdateProgressBar(float progress)
	{
		progress = Mathf.Clamp01 (progress);
		// Checking the old fillAmount before the assignment below keeps repeated calls at 1 from
		// replaying the completion effect.
		if (progress >= 1 && progressImage.fillAmount != 1) {
			starParticles.transform.position = particlePosition.position;
			// Turning the particle object off and on again restarts it even when it is already
			// active.
			starParticles.SetActive (false);
			starParticles.SetActive (true);
			transform.DOScale (0.0f, 1.0f).SetEase(Ease.InBack).SetDelay(0.2f);
			SoundController.SharedController ().PlayFX (SoundController.SharedController ().AppearSound);
		}
		progressImage.fillAmount = progress;
	}

	public void ShowProgressBar()
	{
		SoundController.SharedController ().PlayFX (SoundController.SharedController ().AppearSound);
		progressImage.fillAmount = 0.0f;
		transform.DOScale (1.0f, 1.0f).SetEase(Ease.OutBack);
		starParticles.transform.position = particlePosition.position;
		starParticles.SetActive (false);
		starParticles.SetActive (true);
	}

}
