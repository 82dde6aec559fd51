using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time, each from a fresh engine.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the game as the host does and keeps what it prints.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;

	protected GameTest ()
	{
		Engine.Reset ();
		Console.SetOut (output);
		Scenes.Register ();
	}

	public void Dispose ()
	{
		Console.SetOut (console);
	}

	// Splash, then the menu once its intro has played.
	protected void StartToMenu ()
	{
		Application.LoadLevel ("Splash");
		Engine.Run (7f);
	}

	// Play on the menu, until the washing scene has started.
	protected static WashingScene Play ()
	{
		Host.Tap ("buttons/2");
		while (Host.Find ("washingScenePrefab(Clone)") == null)
			Engine.Step ();
		Engine.Step ();
		return Get<WashingScene> ("washingScenePrefab(Clone)");
	}

	protected WashingScene ToWashing ()
	{
		StartToMenu ();
		return Play ();
	}

	// The washing scene's next step, until the first sub grid has slid in.
	protected DressingItemManager ToDressing ()
	{
		ToWashing ().OnClickNextScene ();
		Engine.Run (3.1f);
		return Get<DressingItemManager> ("dressingScenePrefab(Clone)");
	}

	// A category of the main grid, then an item of the sub grid.
	protected static void Dress (string category, int item)
	{
		Host.Tap (category);
		Engine.Run (1f);
		Host.Tap ("subGridTransform/viewport/content/" + item);
	}

	// The lines the game prints while act runs.
	protected string[] Printed (Action act)
	{
		int start = output.GetStringBuilder ().Length;
		act ();
		return output.ToString ().Substring (start).Split ('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	protected string[] Ads (Action act)
	{
		return Printed (act).Where (line => line.StartsWith ("ad ")).ToArray ();
	}

	protected static T Get<T> (string path) where T : Component
	{
		return Host.Find (path).GetComponent<T> ();
	}
}
