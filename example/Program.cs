// The start: does Unity's part for the game's first scenes on the engine stand-in. It builds the splash
// and menu scenes' objects with the game's own scripts, loads the splash, runs frames and reads commands
// from standard input, one a line: a button or key name pressed for one frame (space, escape, Pause, ...),
// "click X Y" (GUI coordinates from the top left of a 1280x720 screen), "wait SECONDS", "quit".
// After each command it prints the GUI text drawn and the loaded level when they change.
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void FillLevel(string level)
	{
		if (level == "Video_Splash")
		{
			GameObject splash = new GameObject("Main Camera") { tag = "MainCamera" };
			splash.AddComponent<Camera>();
			splash.AddComponent<videoSplashScreen>().VideoSplash = Host.Movie("VideoSplash");
		}
		else if (level == "00_Menu")
		{
			GameObject scripts = new GameObject("_Scripts") { tag = "scripts" };
			scripts.AddComponent<Language>();
			scripts.AddComponent<audioGUI>();
			new GameObject("MessengerHelper").AddComponent<MessengerHelper>();
			GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioSource>();
			camera.AddComponent<Animation>();
			camera.AddComponent<CameraFade>();
			camera.AddComponent<MenuPrincipal>().Logo = Host.Texture("Logo", 512, 256);
		}
	}

	static void Main()
	{
		Host.Reset();
		Host.FillLevel = FillLevel;
		Application.LoadLevel(0);
		Host.Frame();
		string shownText = null, shownLevel = null;
		Action show = () =>
		{
			string text = string.Join(" | ", Host.Texts);
			if (Host.LoadedLevel != shownLevel) Console.WriteLine("level: " + (shownLevel = Host.LoadedLevel));
			if (text != shownText) Console.WriteLine("gui: " + (shownText = text));
		};
		show();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			if (words[0] == "wait" && words.Length == 2) Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0] == "click" && words.Length == 3)
			{
				Host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Host.Frame();
			}
			else
			{
				Host.Tap(line.Trim());
				Host.Frame();
			}
			show();
		}
		if (Host.QuitRequested) Console.WriteLine("quit");
	}
}
