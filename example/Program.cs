// The start: plays the engine's part on the stand-in. It starts on the menu and presses the button that its
// arguments name, builds each scene that is loaded, runs the frames, holds the keys that each line of standard
// input names for a second, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

static class Program
{
	/// <summary>
	/// The last text printed for each Text, so a label is printed again only when its content
	/// changes.
	/// </summary>
	static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
	/// <summary>
	/// Scaled game time as a stamp; 1.5 s gives "[  1.50]".
	/// </summary>
	static string Now => $"[{Time.time,6:F2}]";

	static int Main(string[] args)
	{
		// The mode of the last game scene's ScoreManager; once it is set, the next menu prints
		// that mode's scores and ends the run.
		string mode = null;
		KeyCode[] held = new KeyCode[0];
		// Turns false at the end of standard input and stays false, so every later second releases
		// all keys and presses none.
		bool input = true;
		Application.LoadLevel("menu");
		// 15000 frames of 0.02 s make the 300 s reported below, at time scale 1.
		for (int frame = 0; frame < 15000; frame++)
		{
			// Every 50 frames, one second at time scale 1, prints the status and swaps the held
			// keys.
			if (frame % 50 == 0)
			{
				if (frame > 0) Status();
				string line = input ? Console.ReadLine() : null;
				input = line != null;
				// Releasing before pressing makes a key named on two lines in a row count as newly
				// pressed again.
				foreach (KeyCode key in held) Input.SetKey(key, false);
				// A word that names no key becomes KeyCode.None, so "A jump" holds A and None.
				held = (line ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries)
					.Select(k => Enum.TryParse(k, out KeyCode key) ? key : KeyCode.None).ToArray();
				foreach (KeyCode key in held) Input.SetKey(key, true);
			}
			bool loaded = Engine.Frame();
			PrintTexts();
			// On a frame with a load, the old scene is already gone and the new one is built
			// before the next frame runs.
			if (!loaded) continue;
			string level = Application.loadedLevelName;
			Console.WriteLine($"{Now} scene {level}");
			if (!Scenes.Build(level))
			{
				Console.WriteLine("No scene is named " + level);
				return 1;
			}
			if (level == "menu" && mode != null)
			{
				// The frame before lets the new menu's scripts start; the frame after runs before
				// the score list's texts are read.
				Engine.Frame();
				Object.FindObjectOfType<HighscoreDrawer>().DrawScores(mode);
				Engine.Frame();
				Console.WriteLine($"{Now} scores of {mode}:");
				foreach (Text t in Object.FindObjectOfType<HighscoreDrawer>().scoreList.GetComponentsInChildren<Text>())
					Console.WriteLine("  " + Flat(t.text));
				return 0;
			}
			if (level == "menu" && !Press(args)) return 0;
			// Kept as it was when the scene has no ScoreManager, as on the menu.
			mode = Object.FindObjectOfType<ScoreManager>()?.mode ?? mode;
		}
		Console.WriteLine($"{Now} 300 s have passed");
		return 0;
	}

	/// <summary>The menu button that the arguments name; false when the player quits.</summary>
	static bool Press(string[] args)
	{
		ApplicationManager menu = Object.FindObjectOfType<ApplicationManager>();
		// "endless" with no arguments; defense, endless and versus set a flag on the menu, quit
		// stops, and any other word is loaded as a level name.
		string button = args.Length > 0 ? args[0] : "endless";
		if (button == "defense") menu.defense = true;
		else if (button == "endless") menu.endless = true;
		else if (button == "versus") menu.versus = true;
		else if (button == "quit")
		{
			menu.Quit();
			Console.WriteLine("Quit asked for: " + Application.quitRequested);
			return false;
		}
		else
		{
			menu.LoadLevel(button);
			return true;
		}
		// Two players when any argument is "2p".
		menu.multiplayer = args.Contains("2p");
		menu.LoadSelectedLevel();
		return true;
	}

	/// <summary>
	/// Puts a text on one line: "a\nb" becomes "a | b".
	/// </summary>
	static string Flat(string text) => text.Replace("\n", " | ").Replace('\t', ' ');

	static void PrintTexts()
	{
		foreach (Text t in Object.FindObjectsOfType<Text>())
			if (!shown.TryGetValue(t, out string text) || text != t.text)
			{
				shown[t] = t.text;
				if (t.text != "") Console.WriteLine($"{Now} {t.name} \"{Flat(t.text)}\"");
			}
	}

	static void Status()
	{
		IEnumerable<int> hearts = Object.FindObjectsOfType<HeartsController>().Select(h => h.GetComponentsInChildren<Image>().Count(i => i.enabled));
		IEnumerable<string> paddles = Object.FindObjectsOfType<PaddleController>().Select(p =>
		{
			Vector3 d = p.transform.position - p.transform.parent.parent.position;
			// The paddle's angle around its planet, its grandparent, in 0 to 360: a paddle 9 below
			// gives atan2(-9, 0) = -90°, plus 360 and mod 360, so 270°.
			return $"{(Math.Atan2(d.y, d.x) * 180 / Math.PI + 360) % 360:F0}°";
		});
		IEnumerable<string> targets = Object.FindObjectsOfType<AstroidController>().Select(a => a.target ? a.target.name : "none");
		Console.WriteLine($"{Now} hearts {string.Join(" ", hearts)} | asteroids {targets.Count()}" + (targets.Any() ? $" (to {string.Join(", ", targets)})," : ",") +
			$" pickups {GameObject.FindGameObjectsWithTag("Powerup").Length} | paddles at {string.Join(" ", paddles)}" + (Time.timeScale == 0 ? " | paused" : ""));
	}
}
