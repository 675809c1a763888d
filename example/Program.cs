// The start: does the engine's part for the game's scripts. It registers the scenes and resources
// (Scenes.cs), loads the menu on an 800x600 screen, then plays frames from the device input typed
// on standard input, one command a line (see README). Log lines print as they happen.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string dataPath = Environment.GetEnvironmentVariable("STANDIN_DATA_DIR");
		if (string.IsNullOrEmpty(dataPath))
			dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ScreenSpace");
		Host.SetPersistentDataPath(dataPath);
		Host.SetScreenSize(800, 600);
		Scenes.Register();
		Host.Start(Scenes.Menu);

		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string argument = words.Length > 1 ? words[1] : string.Empty;
			if (words[0].Length == 0 || words[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			if (!run(words[0], argument))
				Console.WriteLine("unknown command: " + line.Trim());
		}
		return 0;
	}

	static void frames(int count)
	{
		for (int i = 0; i < count && !Host.quitRequested; i++)
			Host.Frame();
	}

	static bool run(string command, string argument)
	{
		switch (command)
		{
		case "frames":
			int count;
			if (!int.TryParse(argument, out count))
				return false;
			frames(count);
			return true;
		case "hold":
			Host.HoldKey(argument);
			return true;
		case "release":
			Host.ReleaseKey(argument);
			return true;
		case "press":
			KeyCode key;
			if (!Enum.TryParse(argument, out key))
				return false;
			Host.PressKey(key);
			frames(1);
			return true;
		case "tap":
			string[] xy = argument.Split(' ');
			float x, y;
			if (xy.Length != 2 || !float.TryParse(xy[0], out x) || !float.TryParse(xy[1], out y))
				return false;
			Host.TouchDown(x, y);
			frames(1);
			Host.TouchUp(x, y);
			frames(1);
			return true;
		case "type":
			Host.Type(argument);
			frames(1);
			return true;
		case "online":
			if (argument != "yes" && argument != "no")
				return false;
			Host.online = argument == "yes";
			return true;
		case "screen":
			foreach (string drawn in Host.DrawList())
				Console.WriteLine("  " + drawn);
			return true;
		case "objects":
			foreach (string obj in Host.Objects())
				Console.WriteLine("  " + obj);
			return true;
		}
		return false;
	}
}
