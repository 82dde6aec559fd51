// Stand-in for the Unity engine: platform, input, time, logs, prefs, resources, sound and particles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		LinuxEditor,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		// The host sets it; the game is built for Android.
		public static RuntimePlatform platform = RuntimePlatform.Android;

		public static void LoadLevel (string name)
		{
			Engine.LoadScene (name);
		}

		// Stands in for the browser.
		public static void OpenURL (string url)
		{
			Console.WriteLine ("open " + url);
		}
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / Engine.FramesPerSecond; } }
		public static float time { get { return Engine.frame * deltaTime; } }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.Error.WriteLine (message);
		}
	}

	// Kept in memory, and in a file once the host names one, as Unity keeps them on the device.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> values = new Dictionary<string, int> ();
		static string file;

		// Reads the prefs of earlier runs from a file of KEY=VALUE lines and writes it on each SetInt.
		public static void KeepIn (string path)
		{
			file = path;
			if (File.Exists (path))
				foreach (string line in File.ReadAllLines (path)) {
					int split = line.LastIndexOf ('=');
					if (split > 0)
						values [line.Substring (0, split)] = int.Parse (line.Substring (split + 1));
				}
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			int value;
			return values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
			if (file != null)
				File.WriteAllLines (file, values.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public static class Resources
	{
		// Sprites come from PNG files under the Resources folder, other assets from what the
		// host registered. An unknown path gives null, as in Unity.
		public static T Load<T> (string path) where T : Object
		{
			Object asset;
			if (!Engine.assets.TryGetValue (path, out asset) && typeof(T).IsAssignableFrom (typeof(Sprite)))
				asset = Engine.LoadSprite (Path.Combine (Engine.ResourcesFolder, path + ".png"));
			if (asset is GameObject && typeof(Component).IsAssignableFrom (typeof(T)))
				asset = ((GameObject)asset).GetComponent (typeof(T));
			return asset as T;
		}

		public static T[] LoadAll<T> (string path) where T : Object
		{
			string folder = Path.Combine (Engine.ResourcesFolder, path);
			if (!typeof(T).IsAssignableFrom (typeof(Sprite)) || !Directory.Exists (folder))
				return new T[0];
			return Directory.GetFiles (folder, "*.png").OrderBy (file => file).Select (file => Engine.LoadSprite (file) as T).ToArray ();
		}
	}

	public class Camera : Component
	{
		public static Camera main {
			get { return Engine.Find (Engine.roots, t => t.gameObject.activeInHierarchy && t.GetComponent<Camera> () != null)?.GetComponent<Camera> (); }
		}

		// 100 pixels a world unit, from the screen's centre.
		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			return new Vector3 ((position.x - Screen.width / 2f) / 100f, (position.y - Screen.height / 2f) / 100f, position.z);
		}
	}

	public class Sprite : Object
	{
		internal int width, height;
	}

	public class AudioClip : Object
	{
	}

	// Stands in for the speaker: starting a clip prints it.
	public class AudioSource : MonoBehaviour
	{
		public AudioClip clip;
		public bool loop;
		[NonSerialized] public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
			if (clip != null)
				Console.WriteLine ("sound " + clip.name);
		}

		public void PlayOneShot (AudioClip oneShot)
		{
			Console.WriteLine ("sound " + oneShot.name);
		}

		public void PlayDelayed (float delay)
		{
			Stop ();
			Engine.Schedule (this, Play, delay, Engine.invokes);
		}

		public void Stop ()
		{
			isPlaying = false;
			Engine.invokes.RemoveAll (s => ReferenceEquals (s.owner, this));
		}
	}

	public class ParticleSystem : MonoBehaviour
	{
		[NonSerialized] public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene (string sceneName)
		{
			Engine.LoadScene (sceneName);
		}
	}
}
