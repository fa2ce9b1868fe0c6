// Test helper: starts the game as the example does, through its scene, on a saved-progress file that
// the test prepares, with the game's static state as a new process has it, then plays input-script
// lines. Tests share that state, so they run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly string SAVE = Path.Combine(Path.GetTempPath(), "alpaka-tests-playerprefs.txt");
	public static Scene scene;

	// The game's static fields as a new process has them, before any script ran.
	static readonly Dictionary<FieldInfo, object> initial = typeof(Data).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => Copy(f.GetValue(null)));

	// The tests' language is English unless a test sets LANG.
	static Game()
	{
		Environment.SetEnvironmentVariable("LANG", "C");
	}

	/// <summary>
	/// Arrays are cloned so that a test writing into an element changes neither the snapshot nor
	/// the next test. The clone is one level deep.
	/// </summary>
	static object Copy(object value)
	{
		Array array = value as Array;
		return array != null ? array.Clone() : value;
	}

	// Saved entries are KEY=value lines, after these: the first launch is past, food alpaca 0 is
	// charged and the others are charging for ages.
	public static Scene Start(params string[] saved)
	{
		List<string> lines = new List<string> { "GAME_FIRST=9999", "FOOD_CHARGE_TIME_0=1" };
		// Starts at 1, because food 0 is given as charged above.
		for (int i = 1; i < AlpakaManager.FOOD_MAX; i++)
			lines.Add("FOOD_CHARGE_TIME_" + i + "=" + long.MaxValue / 2);
		// A test's entries come after these, so a key a test passes again, such as
		// FOOD_CHARGE_TIME_1, is the later of the two lines.
		File.WriteAllLines(SAVE, lines.Concat(saved));
		return Restart();
	}

	// A new process on the same saved file.
	public static Scene Restart()
	{
		PlayerPrefs.path = SAVE;
		// Put back before Build, so the scene's scripts see a new process's statics and not what
		// the last test left.
		foreach (KeyValuePair<FieldInfo, object> field in initial)
			field.Key.SetValue(null, Copy(field.Value));
		return scene = Scene.Build();
	}

	public static void Play(params string[] lines)
	{
		foreach (string line in lines)
			Program.Command(scene, line);
	}

	// Taps the middle of a GUI element.
	public static void Tap(GuiUtils gui)
	{
		// GUI rects count y down from the top and taps count it up from the bottom. A 40-high rect
		// at y 100 on an 800-high screen is tapped at y 800 - 100 - 20 = 680.
		Player.Tap(new Vector3(gui.rect.x + gui.rect.width / 2, Screen.height - gui.rect.y - gui.rect.height / 2, 0));
	}

	// The GUI textures drawn on the last frame.
	public static List<string> Drawn()
	{
		return Player.drawn.Select(d => d.texture.name).ToList();
	}

	// Every GUI texture drawn while that many seconds run.
	public static HashSet<string> Watch(float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		// One frame per Player.STEP. A fraction rounds up: 1 second at a step of 0.3 plays 4
		// frames.
		for (int i = 0; i < seconds / Player.STEP; i++) {
			Player.Frame();
			seen.UnionWith(Drawn());
		}
		return seen;
	}

	// The value in the saved file, or null.
	public static string Saved(string key)
	{
		// The "=" keeps a key from matching a longer one that starts with it, as RARE would match
		// RARE_LEEVL.
		foreach (string line in File.ReadAllLines(SAVE))
			if (line.StartsWith(key + "="))
				return line.Substring(key.Length + 1);
		return null;
	}
}
