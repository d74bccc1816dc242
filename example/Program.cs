using System;

/// <summary>
/// The program's start: does the engine's part for the game's scripts. Builds the scenes, loads
/// MenuScene and runs the commands read from standard input, one a line.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		Commands.Start ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string output = Commands.Run (line);
			if (output.Length > 0)
				Console.WriteLine (output);
		}
	}
}
