// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, Graphics, Event,
// GUIUtility, TextEditor): every draw call of the frame is recorded, with its rect in screen
// pixels from the top left, for the host to print; a button is pressed when a tap ends inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent() { text = string.Empty; }
		public GUIContent(string text) { this.text = text; }
	}

	[Serializable]
	public class GUIStyle
	{
		public const float CharWidth = 8;
		public const float LineHeight = 20;

		/// <summary>A fixed width per character and one line's height.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			// Unity measures with the style's font, padding and wrapping; here each character is 8
			// pixels wide, so "Score" measures 40 by 20.
			return new Vector2((content.text ?? string.Empty).Length * CharWidth, LineHeight);
		}
	}

	public class GUISkin
	{
		public GUIStyle label = new GUIStyle();
	}

	public enum EventType
	{
		Repaint
	}

	public class Event
	{
		static Event s_current = new Event();

		public static Event current { get { return s_current; } }
		/// <summary>
		/// Every OnGUI pass here reports Repaint; Unity also sends Layout, mouse and keyboard
		/// events, each in its own pass.
		/// </summary>
		public EventType type { get { return EventType.Repaint; } }
	}

	public class TextEditor
	{
		public Vector2 cursorPosition;

		public void MoveCursorToPosition(Vector2 position) { cursorPosition = position; }
	}

	public static class GUIUtility
	{
		static Dictionary<(Type, int), object> s_states = new Dictionary<(Type, int), object>();

		public static int keyboardControl { get { return GUI.s_focused == null ? 0 : GUI.s_focused.GetHashCode(); } }

		public static object GetStateObject(Type type, int controlID)
		{
			object state;
			if (!s_states.TryGetValue((type, controlID), out state))
				s_states[(type, controlID)] = state = Activator.CreateInstance(type);
			return state;
		}
	}

	public static class GUI
	{
		internal static List<string> s_drawList = new List<string>();
		internal static List<string> s_lastFrame = new List<string>();
		static List<string> s_script = new List<string>();
		static List<(int, List<string>)> s_scripts = new List<(int, List<string>)>();
		static Vector2 s_groupOffset;
		static Stack<Vector2> s_groups = new Stack<Vector2>();
		static string s_nextControlName;
		internal static string s_focused;

		public static int depth;
		/// <summary>
		/// Stored only: no recorded draw uses color or contentColor, whereas Unity tints what it
		/// draws with them.
		/// </summary>
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static GUISkin skin = new GUISkin();

		internal static void BeginFrame()
		{
			s_drawList = new List<string>();
			s_scripts.Clear();
		}

		internal static void BeginScript()
		{
			s_script = new List<string>();
			depth = 0;
			s_groupOffset = Vector2.zero;
			s_groups.Clear();
		}

		/// <summary>What a script drew is kept with the depth it left; a lower depth is drawn later,
		/// on top.</summary>
		internal static void EndScript() { s_scripts.Add((depth, s_script)); }

		/// <summary>GUITexts and GUITextures are drawn under every script's GUI.</summary>
		internal static void EndFrame()
		{
			s_script = s_drawList;
			foreach (GUITexture t in Object.FindObjectsOfType<GUITexture>())
				if (t.enabled)
				{
					Rect r = t.GetScreenRect(null);
					Record("guitexture", new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height), t.texture == null ? t.name : t.texture.name);
				}
			foreach (GUIText t in Object.FindObjectsOfType<GUIText>())
				if (t.enabled)
				{
					Vector3 p = t.transform.position;
					Record("guitext", new Rect(p.x * Screen.width, Screen.height - p.y * Screen.height, 0, 0), "\"" + t.text + "\"");
				}
			int order = 0;
			List<(int, int, List<string>)> sorted = new List<(int, int, List<string>)>();
			foreach ((int scriptDepth, List<string> drawn) in s_scripts)
				sorted.Add((-scriptDepth, order++, drawn));
			sorted.Sort((a, b) => a.Item1 != b.Item1 ? a.Item1.CompareTo(b.Item1) : a.Item2.CompareTo(b.Item2));
			foreach ((int d, int o, List<string> drawn) in sorted)
				s_drawList.AddRange(drawn);
			s_lastFrame = s_drawList;
		}

		internal static void Record(string kind, Rect rect, string what)
		{
			s_script.Add(kind + " " + rect + " " + what);
		}

		static Rect place(Rect r) { return new Rect(r.x + s_groupOffset.x, r.y + s_groupOffset.y, r.width, r.height); }

		/// <summary>True when a tap or click ended inside the rect this frame.</summary>
		internal static bool Clicked(Rect screenRect)
		{
			return Input.s_mouseUp && screenRect.Contains(new Vector2(Input.s_mousePosition.x, Screen.height - Input.s_mousePosition.y));
		}

		static string textOf(Texture t) { return t == null ? "none" : t.name; }

		public static void Label(Rect position, string text) { Record("label", place(position), "\"" + text + "\""); }
		/// <summary>
		/// The style is ignored here, as in the Box and Button overloads below; Unity draws and
		/// sizes the control with it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Box(Rect position, string text) { Record("box", place(position), "\"" + text + "\""); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }

		/// <summary>
		/// Any release inside the rect counts here, even when the press began elsewhere; Unity's
		/// button also needs the press to start on it.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			Rect r = place(position);
			Record("button", r, "\"" + text + "\"");
			return Clicked(r);
		}

		public static void DrawTexture(Rect position, Texture image) { Record("texture", place(position), textOf(image)); }

		public static void BeginGroup(Rect position)
		{
			s_groups.Push(s_groupOffset);
			s_groupOffset = new Vector2(s_groupOffset.x + position.x, s_groupOffset.y + position.y);
		}

		public static void EndGroup() { s_groupOffset = s_groups.Pop(); }

		public static void SetNextControlName(string name) { s_nextControlName = name; }
		public static void FocusControl(string name) { s_focused = name; }

		/// <summary>The focused field gets what the host typed this frame.</summary>
		public static string TextField(Rect position, string text)
		{
			string name = s_nextControlName;
			s_nextControlName = null;
			if (name != null && name == s_focused)
				text = (text ?? string.Empty) + Input.s_typed;
			Record("textfield", place(position), "\"" + text + "\"");
			return text;
		}
	}

	public sealed class GUILayoutOption
	{
		internal float m_width;
	}

	/// <summary>Places labels in rows and columns from the area's corner, with GUIStyle's sizes.</summary>
	public static class GUILayout
	{
		static Rect s_area;
		static Vector2 s_cursor;
		static int s_horizontal;
		static float s_rowX;

		public static void BeginArea(Rect screenRect)
		{
			s_area = screenRect;
			s_cursor = Vector2.zero;
			s_horizontal = 0;
		}

		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		/// <summary>
		/// Returns the position unchanged and neither clips nor offsets what follows; Unity changes
		/// it when the user scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void BeginHorizontal()
		{
			s_horizontal++;
			s_rowX = 0;
		}

		public static void EndHorizontal()
		{
			s_horizontal--;
			s_cursor.y += GUIStyle.LineHeight;
		}

		public static GUILayoutOption Width(float width)
		{
			GUILayoutOption option = new GUILayoutOption();
			option.m_width = width;
			return option;
		}

		public static void Space(float pixels)
		{
			if (s_horizontal > 0)
				s_rowX += pixels;
			else
				s_cursor.y += pixels;
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
			float width = options.Length > 0 ? options[0].m_width : GUI.skin.label.CalcSize(new GUIContent(text)).x;
			GUI.Label(new Rect(s_area.x + s_rowX, s_area.y + s_cursor.y, width, GUIStyle.LineHeight), text);
			if (s_horizontal > 0)
				s_rowX += width;
			else
				s_cursor.y += GUIStyle.LineHeight;
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture) { GUI.Record("texture", screenRect, texture == null ? "none" : texture.name); }

		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
			GUI.Record("texture", screenRect, (texture == null ? "none" : texture.name) + " with " + (mat == null ? "none" : mat.name));
		}

		/// <summary>
		/// The source rect and borders are ignored here, so the whole texture is recorded; Unity
		/// draws a nine-sliced part of it.
		/// </summary>
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
		{
			DrawTexture(screenRect, texture);
		}
	}
}
