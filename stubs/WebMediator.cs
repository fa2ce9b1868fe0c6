// Stand-in for WebMediator, the game's bridge to native Android code (web view, Nend ad banner,
// share sheet, leaving the app). DoTweet prints what the share sheet would get, Quit quits the player,
// the web-view and ad calls do nothing.
using System;
using UnityEngine;

public static class WebMediator
{
	public static void Install()
	{
	}

	public static void PreloadNendWeb()
	{
	}

	public static void RemoveNendWeb()
	{
	}

	public static void DoTweet(string text)
	{
		Console.WriteLine("share: " + text);
	}

	public static void Quit()
	{
		Application.Quit();
	}
}
