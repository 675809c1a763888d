// Host controls of the engine stand-in, outside the Unity surface: for example/ and tests/ only.
// They register scenes and resources, start the first scene, run frames, feed device input, set
// the network offline and read what was drawn and logged.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Where log lines go; the console by default.</summary>
		public static Action<string> logSink = Console.WriteLine;
		public static bool quitRequested;
		public static bool online = true;

		internal static void Log(string line) { logSink(line); }

		/// <summary>Clears every object, registration, input and clock, for a fresh start.</summary>
		public static void Reset()
		{
			Engine.Reset();
			Input.s_held.Clear();
			Input.EndFrame();
			GUI.s_drawList.Clear();
			GUI.s_lastFrame.Clear();
			Network.peerType = NetworkPeerType.Disconnected;
			quitRequested = false;
			online = true;
		}

		public static void RegisterScene(string name, Action build)
		{
			Engine.s_scenes[name] = build;
			if (!Engine.s_sceneOrder.Contains(name))
				Engine.s_sceneOrder.Add(name);
		}

		/// <summary>A registered GameObject leaves the scene: it is never updated, drawn, collided
		/// or destroyed by a scene load.</summary>
		public static void RegisterResource(string path, Object asset)
		{
			if (asset is GameObject)
				Engine.RemoveFromScene((GameObject)asset);
			if (string.IsNullOrEmpty(asset.name))
				asset.name = Path.GetFileName(path);
			Engine.s_resources[path] = asset;
		}

		/// <summary>Loads the first scene at once.</summary>
		public static void Start(string sceneName) { Engine.LoadLevelNow(sceneName); }

		public static void Frame() { Engine.Frame(); }

		public static void SetScreenSize(int width, int height)
		{
			Screen.s_width = width;
			Screen.s_height = height;
		}

		/// <summary>Sets the folder, made if missing, and forgets what PlayerPrefs had read.</summary>
		public static void SetPersistentDataPath(string path)
		{
			Directory.CreateDirectory(path);
			Application.s_persistentDataPath = path;
			PlayerPrefs.Forget();
		}

		public static void HoldKey(string name) { Input.s_held.Add(name); }
		public static void ReleaseKey(string name) { Input.s_held.Remove(name); }
		public static void PressKey(KeyCode key) { Input.s_pressed.Add(key); }
		public static void Type(string text) { Input.s_typed += text; }

		/// <summary>A finger and the mouse button go down this frame at a GUI point (from the top left).</summary>
		public static void TouchDown(float x, float y) { touch(x, y, TouchPhase.Began); }

		/// <summary>The finger lifts and the click ends this frame at a GUI point.</summary>
		public static void TouchUp(float x, float y) { touch(x, y, TouchPhase.Ended); }

		static void touch(float x, float y, TouchPhase phase)
		{
			Touch t = new Touch();
			t.position = new Vector2(x, Screen.height - y);
			t.phase = phase;
			Input.s_touches.Add(t);
			Input.s_mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.s_mouseHeld = phase == TouchPhase.Began;
			Input.s_mouseUp = phase == TouchPhase.Ended;
		}

		/// <summary>The last frame's draw calls, in order.</summary>
		public static List<string> DrawList() { return new List<string>(GUI.s_lastFrame); }

		/// <summary>Active scene objects, each with its path from the root and its world position.</summary>
		public static List<string> Objects()
		{
			List<string> list = new List<string>();
			foreach (GameObject go in Engine.s_sceneObjects)
			{
				if (go.m_destroyed || !go.activeInHierarchy)
					continue;
				string path = go.name;
				for (Transform t = go.transform.parent; t != null; t = t.parent)
					path = t.name + "/" + path;
				list.Add(path + " " + go.transform.position);
			}
			return list;
		}
	}
}
