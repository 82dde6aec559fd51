/*
 * Keeps the first awakened instance as a static shared instance and passes share requests, with
 * image bytes and size, to a native function. ShowView calls it only on iPhone and does nothing on
 * any other platform.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ShareController : MonoBehaviour {

	private static ShareController sharedInstance = null;

	public ShareController ()
	{
	
	}

	void Awake ()
	{
		// Later instances are not registered, so SharedController returns the first one, or null
		// before any Awake has run.
		if (sharedInstance == null) {
			sharedInstance = this;
		}
		
	}

	void Start () {
	
	}
	
	[DllImport("__Internal")]
	private static extern void showShareView (string gameobjectName, string message, byte[] bytes, int width, int height);


	public static ShareController SharedController()
	{
		return sharedInstance;
	}

	public void ShowView(string message, byte[] bytes, int width, int height)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			showShareView(this.gameObject.name, message, bytes, width, height);
	}

}
