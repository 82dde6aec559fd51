/*
 * Shows the splash image, switches to a tall-screen sprite when needed and loads the configured
 * scene after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour
{
	public Sprite iPhoneSprite;
	public Image splashImage;
	public string SceneToLoad = "GameScene";

	private void Start ()
	{
		Invoke ("GoToMenu", 1f);

		// A 1136x640 screen gives 1.775 and takes the tall sprite, while 1024x768 gives 1.33 and
		// keeps the default.
		if ((float)Screen.height / (float)Screen.width > 1.5f) {
			splashImage.sprite = iPhoneSprite;
			splashImage.GetComponent<AspectRatioFitter> ().aspectRatio = (float)Screen.width / (float)Screen.height;
		}
	}

	private void GoToMenu ()
	{
		Application.LoadLevel (SceneToLoad);
	}

}
