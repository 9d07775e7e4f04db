// Engine stand-in (Unity): keyboard, mouse, touches, axes and device tilt, as the host set them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds key, axis, touch and tilt state that only the host's internal calls change, and the
	/// public Unity-style queries read it.
	/// </summary>
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), once = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touchList = new List<Touch>();
		internal static Vector2 mouseGui;
		internal static Vector3 accel;

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear(); once.Clear();
			axes.Clear();
			touchList.Clear();
			mouseGui = Vector2.zero;
			accel = Vector3.zero;
		}

		internal static void Press(KeyCode k) { Hold(k); once.Add(k); }
		internal static void Hold(KeyCode k) { if (held.Add(k)) down.Add(k); }
		internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		internal static void MouseDown() { Hold(KeyCode.Mouse0); }
		internal static void MouseUp() { Release(KeyCode.Mouse0); }
		internal static void MouseClick() { Press(KeyCode.Mouse0); }

		internal static void SetTouch(int id, Vector2 position, TouchPhase phase)
		{
			int i = touchList.FindIndex(t => t.fingerId == id);
			Touch touch = new Touch { fingerId = id, position = position, phase = phase };
			if (i >= 0) touchList[i] = touch;
			else touchList.Add(touch);
		}

		// Keys pressed for one frame are let go; touches that ended go, the others stand still.
		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode k in once) Release(k);
			once.Clear();
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				touchList[i] = t;
			}
		}

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetKeyDown(string name) { return GetKeyDown(Key(name)); }

		/// <summary>
		/// An unknown name gives None here, whereas Unity throws.
		/// </summary>
		static KeyCode Key(string name)
		{
			KeyCode k;
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		/// <summary>
		/// An unset axis reads 0 here, whereas Unity throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }

		/// <summary>
		/// Only button 0 works here, whereas Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && GetKey(KeyCode.Mouse0); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && GetKeyDown(KeyCode.Mouse0); }
		public static bool GetMouseButtonUp(int button) { return button == 0 && GetKeyUp(KeyCode.Mouse0); }
		public static Vector3 mousePosition { get { return new Vector3(mouseGui.x, Screen.height - mouseGui.y, 0); } }

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		public static Vector3 acceleration { get { return accel; } }
	}
}
