// The player: it does the engine's part for the game's scripts. It builds the scene, runs frames
// of 1/60 s and takes commands from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Usage = "usage: tap NAME | tap X Y | wait SECONDS | back | look | quit";

	public static void Main()
	{
		GameScene scene = new GameScene("player.prefs");
		// 72 steps run before the first command is read.
		scene.Wait(1.2f);
		string line;
		// The loop ends at end of input or once Host reports a quit.
		while (!scene.Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			if (words.Length == 0)
				continue;
			// A tap needs two invariant-culture numbers for a point; "tap 3 x" fits no branch and
			// prints the usage line.
			if (words[0] == "tap" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				scene.Tap(new Vector2(x, y));
			else if (words[0] == "tap" && words.Length == 2)
			{
				if (!scene.Tap(words[1]))
					Console.WriteLine("nothing to tap named " + words[1]);
			}
			else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
				scene.Wait(x);
			else if (words[0] == "back" && words.Length == 1)
				scene.Back();
			else if (words[0] == "look" && words.Length == 1)
				Console.WriteLine(string.Join(Environment.NewLine, scene.Look()));
			else if (words[0] == "quit" && words.Length == 1)
				break;
			else
				Console.WriteLine(Usage);
		}
		// Reached after quit, end of input or a quit Host requested.
		scene.Quit();
	}
}
