// The start: builds the game's scene, as Unity would load it, then runs frames with input read from a
// script (a file, or standard input), one command a line; '#' begins a comment.
//   wait S           run S seconds of game time
//   tap X Y          press at pixel X,Y (from the bottom left), release on the next frame
//   touch food N     tap where food alpaca N (0-9) stands now
//   touch enemy      tap where the enemy stands now
//   key escape       press and release the back key
//   screen           print what the last frame showed
// Options: --save FILE names the saved-progress file (default: playerprefs.txt in the working directory).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = Console.In;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--save" && i + 1 < args.Length)
				PlayerPrefs.path = args[++i];
			else
				input = File.OpenText(args[i]);
		}

		Scene scene = Scene.Build();
		string line;
		while (!Player.quit && (line = input.ReadLine()) != null)
			Command(scene, line);
		if (Player.quit)
			Console.WriteLine("quit");
		return 0;
	}

	// Runs one line of the input script.
	public static void Command(Scene scene, string line)
	{
		string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		Console.WriteLine("> " + string.Join(" ", w));
		if (w[0] == "wait" && w.Length == 2)
			Player.Wait(Number(w[1]));
		else if (w[0] == "tap" && w.Length == 3)
			Player.Tap(new Vector3(Number(w[1]), Number(w[2]), 0));
		else if (w[0] == "touch" && w.Length == 3 && w[1] == "food")
			Touch(scene.alpaka_manager.foods[(int)Number(w[2])]);
		else if (w[0] == "touch" && w.Length == 2 && w[1] == "enemy")
			Touch(scene.alpaka_manager.enemy);
		else if (w[0] == "key" && w.Length == 2 && w[1] == "escape")
			Player.KeyUp(KeyCode.Escape);
		else if (w[0] == "screen")
			PrintScreen();
		else
			Console.Error.WriteLine("unknown command: " + line);
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Touch(Component target)
	{
		Player.Tap(Camera.main.WorldToScreenPoint(target.transform.position));
	}

	// Each GUI texture drawn (its path, rect from the top left, alpha), each renderer shown, each sound playing.
	public static void PrintScreen()
	{
		foreach (Player.Drawn d in Player.drawn)
			Console.WriteLine("gui {0} {1} alpha {2:0.##}", d.texture.name, d.rect, d.alpha);
		foreach (GameObject go in Player.objects) {
			Renderer r = go.renderer;
			if (r != null && r.enabled && go.active)
				Console.WriteLine("renderer {0} {1} {2}", go.name, r.material.mainTexture != null ? r.material.mainTexture.name : "-", go.transform.position);
			AudioSource a = go.audio;
			if (a != null && a.isPlaying)
				Console.WriteLine("audio {0} volume {1:0.##}", a.clip.name, a.volume);
		}
	}
}
