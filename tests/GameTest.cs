using System;
using System.IO;
using UnityEngine;
using SecPlayerPrefs;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example anew (MenuScene, no saved values) and drives it with the
/// example's own commands. What the engine prints (exceptions in scripts included) is kept.
/// </summary>
public abstract class GameTest {
	protected readonly StringWriter console = new StringWriter ();

	protected GameTest () {
		// the last test's objects go first: their OnDestroy may save values
		EngineHost.Reset ();
		SecurePlayerPrefs.DeleteAll ();
		// the same draws every run: a test meets the same level each time
		UnityEngine.Random.InitState (7);
		Console.SetOut (console);
		Commands.Start ();
	}

	protected static string Run (params string[] lines) {
		string output = "";
		foreach (string line in lines)
			output += Commands.Run (line) + "\n";
		return output;
	}

	protected static T Find<T> (string name) where T : Component {
		return EngineHost.Find (name).GetComponent<T> ();
	}

	protected void AssertNoErrors () {
		Assert.DoesNotContain ("Exception", console.ToString ());
	}
}
