// Stand-in for the Unity engine's static services: Application, Resources, Time, Screen, Debug,
// PlayerPrefs (kept in a file under persistentDataPath) and Input (fed by Host, with positions
// from the bottom left).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin");

		public static string loadedLevelName { get { return Engine.s_loadedLevelName; } }
		public static string persistentDataPath { get { return s_persistentDataPath; } }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }

		/// <summary>
		/// Only logs the address and opens nothing, unlike Unity, which opens it in the default
		/// browser.
		/// </summary>
		public static void OpenURL(string url) { Host.Log("OpenURL: " + url); }

		public static void Quit()
		{
			Host.Log("Quit");
			Host.quitRequested = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object found;
			return Engine.s_resources.TryGetValue(path, out found) ? found : null;
		}

		public static T[] LoadAll<T>(string folder) where T : Object
		{
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Object> pair in Engine.s_resources)
				if (pair.Key.StartsWith(folder + "/") && pair.Value is T)
					found.Add((T)pair.Value);
			return found.ToArray();
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.s_deltaTime; } }
		public static float fixedDeltaTime { get { return Engine.FixedStep; } }
		public static float time { get { return Engine.s_time; } }
		public static float realtimeSinceStartup { get { return Engine.s_realTime; } }
		public static float timeScale { get { return Engine.s_timeScale; } set { Engine.s_timeScale = value; } }
	}

	public static class Screen
	{
		internal static int s_width = 800;
		internal static int s_height = 600;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message == null ? "Null" : message.ToString()); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string path { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return s_values;
			}
		}

		/// <summary>Drops what was read, so the next read comes from the file.</summary>
		internal static void Forget() { s_values = null; }

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public enum KeyCode
	{
		Tab,
		Return,
		Escape,
		BackQuote,
		UpArrow,
		DownArrow,
		Menu
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static HashSet<string> s_held = new HashSet<string>();
		internal static HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		internal static List<Touch> s_touches = new List<Touch>();
		internal static Vector3 s_mousePosition;
		internal static bool s_mouseUp;
		internal static bool s_mouseHeld;
		internal static string s_typed = string.Empty;

		public static bool GetKey(string name) { return s_held.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return s_pressed.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked, so any other button always gives false here, unlike Unity,
		/// which also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }
		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static int touchCount { get { return s_touches.Count; } }
		public static Touch[] touches { get { return s_touches.ToArray(); } }

		/// <summary>What lasts one frame is cleared; held keys and the mouse position stay.</summary>
		internal static void EndFrame()
		{
			s_pressed.Clear();
			s_touches.Clear();
			s_mouseUp = false;
			s_mouseHeld = false;
			s_typed = string.Empty;
		}
	}
}
