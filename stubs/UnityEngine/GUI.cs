// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI without pixels. Each frame's calls are
// kept as text lines (windows, labels, buttons, texture names); a button that the host asks for through
// Engine.Click returns true in the next frame.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleToFit }

	[Serializable]
	public class GUIStyle { }

	public class GUILayoutOption { }

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	/// <summary>
	/// In this stub, hotControl is set only by callers and cleared by GUI.Reset; in Unity, controls
	/// set it themselves while they hold the mouse.
	/// </summary>
	public static class GUIUtility
	{
		/// <summary>Not 0 while a GUI control holds the pointer.</summary>
		public static int hotControl;
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static bool enabled = true;
		public static Matrix4x4 matrix;
		internal static List<string> lines = new List<string>(), lastFrame = new List<string>();
		internal static string click;
		static string indent = "";

		internal static void Begin()
		{
			lines = new List<string>();
			enabled = true;
		}

		internal static void End() { lastFrame = lines; }

		internal static void Reset()
		{
			lines = new List<string>();
			lastFrame = lines;
			click = null;
			enabled = true;
			GUIUtility.hotControl = 0;
		}

		internal static void Add(string line) { lines.Add(indent + line); }

		internal static string Text(GUIContent c)
		{
			string image = c.image ? "{" + c.image.name + "}" : "";
			return c.text == "" ? image : image == "" ? c.text : c.text + " " + image;
		}

		/// <summary>Draws a button; true when it is the one the host clicks: its image's name or its text's first
		/// line without markup is the asked text.</summary>
		internal static bool Press(GUIContent c)
		{
			Add("[" + Text(c).Replace("\n", " ") + "]" + (enabled ? "" : " (disabled)"));
			string first = Regex.Replace(c.text, "<[^>]*>", "").Split('\n')[0].Trim();
			if (!enabled || click == null || (first != click && (!c.image || c.image.name != click))) return false;
			click = null;
			return true;
		}

		public static bool Button(Rect position, string text, GUIStyle style = null) { return Press(new GUIContent(text)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style = null) { return Press(content); }
		public static void Label(Rect position, string text, GUIStyle style = null) { Add(text); }
		public static void Label(Rect position, Texture image, GUIStyle style = null) { Add(Text(new GUIContent(image))); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill) { if (image) Add(Text(new GUIContent(image))); }
		/// <summary>
		/// Has an empty body here, and Window gives back the rect it was handed, so windows never
		/// move; in Unity this lets the user drag the window, and Window returns the moved rect.
		/// </summary>
		public static void DragWindow() { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style = null) { return Window(id, clientRect, func, new GUIContent(text), style); }

		/// <summary>Draws the window's title, then its content one step further in.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent title, GUIStyle style = null)
		{
			Add("== " + Text(title) + " ==");
			string outer = indent;
			indent += "  ";
			try { func(id); }
			finally { indent = outer; }
			return clientRect;
		}
	}

	/// <summary>Layout groups only order the lines; sizes are not computed.</summary>
	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(new GUIContent(text)); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Press(content); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(content); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Add(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Add(text); }
		public static void Label(Texture image, params GUILayoutOption[] options) { if (image) GUI.Add(GUI.Text(new GUIContent(image))); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Add(GUI.Text(content)); }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}
}
