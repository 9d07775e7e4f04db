// Engine stand-in (Unity): immediate-mode GUI with no renderer: each call adds an entry to the frame's draw list; buttons answer clicks and captions pressed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Rects pass through the current group offset and GUI.matrix before they are recorded, and a
	/// click only counts inside the clip built from every enclosing group, scroll view and window;
	/// GUILayout places controls in fixed-height rows and stacks its groups the same way, running
	/// window bodies at once inside a pushed clip.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public Font font;
		public TextAnchor alignment;
		public GUIStyle() { }
		/// <summary>
		/// Copies only the font, alignment and normal text colour, whereas Unity's copy constructor
		/// copies every setting of the style.
		/// </summary>
		public GUIStyle(GUIStyle other) { font = other.font; alignment = other.alignment; normal.textColor = other.normal.textColor; }
		/// <summary>
		/// The name is ignored and a blank style comes back, whereas Unity looks the name up in the
		/// current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public class GUISettings
	{
		public Color cursorColor = Color.white;
		public float cursorFlashSpeed = -1;
		public Color selectionColor = Color.white;
	}

	public class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle label = "label", button = "button", box = "box", textField = "textfield";
		public GUISettings settings = new GUISettings();
	}

	public sealed class GUILayoutOption
	{
		internal string kind;
		internal float value;
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector3 p = new Vector3(pivot.x, pivot.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin _skin, defaultSkin = new GUISkin();
		public static GUISkin skin { get { return _skin ?? defaultSkin; } set { _skin = value; } }
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static Vector2? click;
		internal static string pressed;
		static List<GuiEntry> entries = new List<GuiEntry>();
		static readonly Stack<KeyValuePair<Vector2, Rect>> offsets = new Stack<KeyValuePair<Vector2, Rect>>();
		internal static Vector2 offset = Vector2.zero;
		// Clicks outside the groups and scroll views a control sits in do not reach it.
		static Rect clip;

		internal static void Reset()
		{
			_skin = null;
			defaultSkin = new GUISkin();
			color = Color.white;
			click = null;
			pressed = null;
		}

		internal static void BeginFrame() { entries = new List<GuiEntry>(); }

		/// <summary>Each behaviour's OnGUI starts with the default skin and matrix, and no groups.</summary>
		internal static void BeginScript()
		{
			_skin = null;
			matrix = Matrix4x4.identity;
			offsets.Clear();
			offset = Vector2.zero;
			clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
			GUILayout.BeginFrame();
		}

		internal static List<GuiEntry> EndFrame()
		{
			click = null;
			pressed = null;
			return entries;
		}

		/// <summary>Adds an entry and says whether this frame's click or pressed caption hit it (the first control hit takes it).</summary>
		internal static bool Add(string kind, string text, Rect rect, bool clickable = false)
		{
			Rect screen = OnScreen(rect);
			entries.Add(new GuiEntry { Kind = kind, Text = text ?? "", Rect = screen });
			if (!clickable) return false;
			if (pressed != null && pressed == text) { pressed = null; return true; }
			if (click.HasValue && screen.Contains(click.Value) && clip.Contains(click.Value)) { lastClick = click.Value; click = null; return true; }
			return false;
		}

		// A rect of the current group on the screen, through GUI.matrix.
		static Rect OnScreen(Rect rect)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(rect.x + offset.x, rect.y + offset.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(rect.xMax + offset.x, rect.yMax + offset.y, 0));
			return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
		}

		internal static Vector2 lastClick;
		internal static Vector2 LocalClick() { return lastClick - offset; }

		internal static string Name(Texture t) { return t == null ? "" : t.name; }

		// Enters a group or scroll view that shows area and moves what is inside by.
		internal static void Push(Rect area, Vector2 by)
		{
			offsets.Push(new KeyValuePair<Vector2, Rect>(offset, clip));
			Rect r = OnScreen(area);
			float x = Mathf.Max(clip.xMin, r.xMin), y = Mathf.Max(clip.yMin, r.yMin);
			clip = new Rect(x, y, Mathf.Min(clip.xMax, r.xMax) - x, Mathf.Min(clip.yMax, r.yMax) - y);
			offset += by;
		}

		internal static void Pop()
		{
			if (offsets.Count == 0) return;
			offset = offsets.Peek().Key;
			clip = offsets.Pop().Value;
		}

		public static void BeginGroup(Rect r) { Push(r, new Vector2(r.x, r.y)); }
		public static void EndGroup() { Pop(); }
		/// <summary>
		/// Returns scroll unchanged and ignores view, so the position never moves here, while Unity
		/// returns the scroll position the user changed.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { Push(position, new Vector2(position.x - scroll.x, position.y - scroll.y)); return scroll; }
		public static void EndScrollView() { Pop(); }

		public static bool Button(Rect r, string text) { return Add("Button", text, r, true); }
		public static bool Button(Rect r, Texture image) { return Add("Button", Name(image), r, true); }
		/// <summary>
		/// The style is ignored here, as in the other overloads taking a GUIStyle or ScaleMode,
		/// unlike Unity, which draws with it.
		/// </summary>
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Add("Button", Name(image), r, true); }
		public static void Label(Rect r, string text) { Add("Label", text, r); }
		public static void Label(Rect r, string text, GUIStyle style) { Add("Label", text, r); }
		public static void Box(Rect r, string text) { Add("Box", text, r); }
		public static void DrawTexture(Rect r, Texture image) { Add("Texture", Name(image), r); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { Add("Texture", Name(image), r); }
		/// <summary>
		/// Returns the text unchanged, so typing never edits it here, unlike Unity's text field.
		/// </summary>
		public static string TextField(Rect r, string text) { Add("TextField", text, r); return text; }

		public static Rect Window(int id, Rect r, WindowFunction func, string title) { return Window(id, r, func, title, "window"); }
		public static Rect Window(int id, Rect r, WindowFunction func, string title, GUIStyle style)
		{
			Add("Window", title, r);
			GUILayout.BeginWindow(r, r, () => func(id));
			return r;
		}

		/// <summary>
		/// Empty here, so windows never move, while Unity lets the user drag the window by r.
		/// </summary>
		public static void DragWindow(Rect r) { }
	}

	/// <summary>Stacks controls in rows of a fixed height, side by side in horizontal groups.</summary>
	public static class GUILayout
	{
		const float Row = 20, Gap = 4;

		class Group
		{
			public Vector2 origin;
			public bool horizontal;
			public float width, cursor, extentW, extentH;
		}

		static readonly Stack<Group> groups = new Stack<Group>();
		static Group top;

		internal static void BeginFrame()
		{
			groups.Clear();
			top = new Group { width = Screen.width };
		}

		static float Option(GUILayoutOption[] options, string kind, float fallback)
		{
			if (options != null) foreach (GUILayoutOption o in options) if (o.kind == kind) return o.value;
			return fallback;
		}

		static Rect Place(float w, float h)
		{
			Rect r;
			if (top.horizontal)
			{
				r = new Rect(top.origin.x + top.cursor, top.origin.y, w, h);
				top.cursor += w + Gap;
				top.extentW = top.cursor;
				top.extentH = Mathf.Max(top.extentH, h);
			}
			else
			{
				r = new Rect(top.origin.x, top.origin.y + top.cursor, w, h);
				top.cursor += h + Gap;
				top.extentH = top.cursor;
				top.extentW = Mathf.Max(top.extentW, w);
			}
			return r;
		}

		static Rect Control(string text, GUILayoutOption[] options)
		{
			float w = top.horizontal ? Mathf.Max(Option(options, "min", 0), (text ?? "").Length * 8 + 12) : top.width;
			w = Option(options, "width", Mathf.Min(w, Option(options, "max", w)));
			return Place(w, Option(options, "height", Row));
		}

		static void Begin(bool horizontal, GUILayoutOption[] options)
		{
			Vector2 at = top.horizontal ? new Vector2(top.origin.x + top.cursor, top.origin.y) : new Vector2(top.origin.x, top.origin.y + top.cursor);
			groups.Push(top);
			top = new Group { origin = at, horizontal = horizontal, width = Option(options, "width", horizontal ? top.width : Mathf.Min(top.width, 200)) };
		}

		static void End()
		{
			Group done = top;
			if (groups.Count > 0) top = groups.Pop();
			Place(done.horizontal ? done.extentW : Mathf.Max(done.extentW, done.width), done.extentH);
		}

		// A window at r whose clicks are kept inside shown (a layout window grows to its content).
		internal static void BeginWindow(Rect r, Rect shown, System.Action body)
		{
			GUI.Push(shown, new Vector2(r.x, r.y));
			groups.Push(top);
			top = new Group { origin = new Vector2(Gap, Row), width = Mathf.Max(r.width - 2 * Gap, 200) };
			try { body(); }
			finally
			{
				top = groups.Pop();
				GUI.Pop();
			}
		}

		public static GUILayoutOption Width(float v) { return new GUILayoutOption { kind = "width", value = v }; }
		public static GUILayoutOption Height(float v) { return new GUILayoutOption { kind = "height", value = v }; }
		public static GUILayoutOption MinWidth(float v) { return new GUILayoutOption { kind = "min", value = v }; }
		public static GUILayoutOption MaxWidth(float v) { return new GUILayoutOption { kind = "max", value = v }; }

		public static void BeginHorizontal(params GUILayoutOption[] options) { Begin(true, options); }
		public static void EndHorizontal() { End(); }
		public static void BeginVertical(params GUILayoutOption[] options) { Begin(false, options); }
		public static void EndVertical() { End(); }

		public static void BeginArea(Rect r)
		{
			groups.Push(top);
			top = new Group { origin = new Vector2(r.x, r.y), width = r.width };
		}

		public static void EndArea() { if (groups.Count > 0) top = groups.Pop(); }

		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options)
		{
			Begin(false, options);
			top.origin -= scroll;
			return scroll;
		}

		public static void EndScrollView() { End(); }

		public static void Space(float pixels)
		{
			top.cursor += pixels;
			if (top.horizontal) top.extentW = top.cursor; else top.extentH = top.cursor;
		}

		/// <summary>
		/// Does nothing here, while Unity's flexible space takes up the free room in the group.
		/// </summary>
		public static void FlexibleSpace() { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Add("Label", text, Control(text, options)); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(text, options); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Add("Button", text, Control(text, options), true); }
		public static string TextField(string text, params GUILayoutOption[] options) { GUI.Add("TextField", text, Control(text, options)); return text; }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.Add("Toggle", (value ? "[x] " : "[ ] ") + text, Control(text + "    ", options), true) ? !value : value;
		}

		public static float HorizontalSlider(float value, float min, float max, params GUILayoutOption[] options)
		{
			Rect r = Control("", options);
			if (!GUI.Add("Slider", value.ToString("0.###"), r, true)) return value;
			return min + (max - min) * Mathf.Clamp01((GUI.LocalClick().x - r.x) / r.width);
		}

		public static Rect Window(int id, Rect r, GUI.WindowFunction func, string title)
		{
			GUI.Add("Window", title, r);
			BeginWindow(r, new Rect(r.x, r.y, Screen.width, Screen.height), () => func(id));
			return r;
		}

		public static Rect Window(int id, Rect r, GUI.WindowFunction func, Texture title) { return Window(id, r, func, GUI.Name(title)); }
	}
}
