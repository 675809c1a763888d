using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the engine stand-in in the test's own process: a fresh engine, one scene built by the
/// test, frames on demand, the log kept.
/// </summary>
static class World
{
	public static List<string> log = new List<string>();

	/// <summary>A fresh engine and fresh game globals; resources may be registered after it.</summary>
	public static void Reset()
	{
		Host.Reset();
		log.Clear();
		Host.logSink = log.Add;
		Host.SetScreenSize(800, 600);
		Host.SetPersistentDataPath(Play.NewDataDir());
		Globals.variables = new Globals.Variables();
		Globals.ResetGlobalsForGameplay();
	}

	/// <summary>Builds the scene, named "race" as the game's race is, and starts it.</summary>
	public static void Start(Action build)
	{
		Host.RegisterScene("race", build);
		Host.Start("race");
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame();
	}

	public static string Screen() { return string.Join("\n", Host.DrawList()); }
}
