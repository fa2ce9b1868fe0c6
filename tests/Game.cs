// Test helper: starts the game as the example does, through its scene, on a saved-progress file that
// the test prepares, with the game's static state as a new process has it. Tests share that state,
// so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly string SAVE = Path.Combine(Path.GetTempPath(), "alpaka-tests-playerprefs.txt");

	// Saved entries are KEY=value lines.
	public static Scene Start(params string[] saved)
	{
		File.WriteAllLines(SAVE, saved);
		PlayerPrefs.path = SAVE;
		foreach (Type t in new[] { typeof(Data), typeof(Textures), typeof(AlpakaManager) })
			t.TypeInitializer.Invoke(null, null);
		return Scene.Build();
	}

	// The value saved in the file, or null.
	public static string Saved(string key)
	{
		foreach (string line in File.ReadAllLines(SAVE))
			if (line.StartsWith(key + "="))
				return line.Substring(key.Length + 1);
		return null;
	}
}
