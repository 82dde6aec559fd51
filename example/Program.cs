// The host: starts the game as Unity would and turns typed commands into taps, drags and time.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		if (args.Length == 2) {
			Screen.width = int.Parse (args [0]);
			Screen.height = int.Parse (args [1]);
		}
		Application.platform = RuntimePlatform.Android;
		PlayerPrefs.KeepIn ("PlayerPrefs.txt");
		Scenes.Register ();
		Application.LoadLevel ("Splash");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			try {
				Console.Write (Host.Command (line));
			} catch (Exception e) {
				Console.Error.WriteLine (e);
			}
		}
	}
}

public static class Host
{
	// tap PATH, drag PATH N, wait SECONDS, look [PATH]; returns what the host itself has to say.
	public static string Command (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		switch (words [0]) {
		case "tap":
			return Tap (words [1]);
		case "drag":
			return Drag (words [1], int.Parse (words [2]));
		case "wait":
			Engine.Run (float.Parse (words [1], System.Globalization.CultureInfo.InvariantCulture));
			return "";
		case "look":
			return Look (words.Length > 1 ? words [1] : null);
		}
		return "commands: tap PATH, drag PATH N, wait SECONDS, look [PATH]\n";
	}

	// PATH is a name or a/b/c; a step is a child's name or else its index. The first active match wins.
	public static Transform Find (string path)
	{
		string[] steps = path.Split ('/');
		Transform found = null;
		Engine.Find (Engine.Roots, t => t.gameObject.activeInHierarchy && t.name == steps [0] && (found = Follow (t, steps, 1)) != null);
		return found;
	}

	static Transform Follow (Transform t, string[] steps, int step)
	{
		if (step == steps.Length)
			return t;
		// Names first, then indexes.
		for (int pass = 0; pass < 2; pass++) {
			for (int i = 0; i < t.childCount; i++) {
				Transform child = t.GetChild (i);
				int index;
				bool match = pass == 0 ? child.name == steps [step] : int.TryParse (steps [step], out index) && index == i;
				Transform found = match && child.gameObject.activeInHierarchy ? Follow (child, steps, step + 1) : null;
				if (found != null)
					return found;
			}
		}
		return null;
	}

	public static string Tap (string path)
	{
		Transform target = Find (path);
		if (target == null)
			return "nothing active at " + path + "\n";
		Button button = target.GetComponent<Button> ();
		if (button == null)
			return "no button at " + path + "\n";
		button.onClick.Invoke ();
		return "";
	}

	// Press, N pointer moves of 20 pixels to the right (a frame each), release.
	public static string Drag (string path, int moves)
	{
		Transform target = Find (path);
		EventTrigger trigger = target == null ? null : target.GetComponent<EventTrigger> ();
		if (trigger == null)
			return "nothing to drag at " + path + "\n";
		BaseEventData data = new BaseEventData ();
		Vector3 position = target.position;
		Input.mousePosition = new Vector3 (position.x * 100 + Screen.width / 2f, position.y * 100 + Screen.height / 2f, 0);
		trigger.onBeginDrag.Invoke (data);
		for (int i = 0; i < moves; i++) {
			Engine.Step ();
			Input.mousePosition += new Vector3 (20, 0, 0);
			trigger.onDrag.Invoke (data);
		}
		Engine.Step ();
		trigger.onEndDrag.Invoke (data);
		return "";
	}

	// One object a line: name, inactive mark, position, scale, and an Image's or a Text's state.
	public static string Look (string path)
	{
		Transform top = path == null ? null : Find (path);
		if (path != null && top == null)
			return "nothing active at " + path + "\n";
		StringBuilder text = new StringBuilder ();
		foreach (Transform t in top == null ? Engine.Roots.ToArray () : new[] { top })
			Describe (t, 0, text);
		return text.ToString ();
	}

	static void Describe (Transform t, int depth, StringBuilder text)
	{
		text.Append (' ', depth * 2).Append (t.name).Append (t.gameObject.activeSelf ? "" : " (inactive)");
		text.Append (" at ").Append ((Vector2)t.position).Append (" scale ").Append ((Vector2)t.localScale);
		Image image = t.GetComponent<Image> ();
		if (image != null)
			text.AppendFormat (" image {0} alpha {1:0.##} fill {2:0.##}", image.sprite == null ? "none" : image.sprite.name, image.color.a, image.fillAmount);
		Text label = t.GetComponent<Text> ();
		if (label != null)
			text.Append (" text \"").Append (label.text).Append ('"');
		text.Append ('\n');
		for (int i = 0; i < t.childCount; i++)
			Describe (t.GetChild (i), depth + 1, text);
	}
}
