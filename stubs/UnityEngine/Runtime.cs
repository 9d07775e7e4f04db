// Engine stand-in (Unity): time, screen, application and level loading, logging, player prefs, resources and random numbers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		static double realNow;
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
		// Real seconds a frame lasts; the host may change it.
		internal static float frameLength = 0.02f;
		public static float time { get { return (float)now; } }
		/// <summary>
		/// Advances by frameLength each frame, not by wall-clock time as in Unity, so it moves in
		/// fixed steps however long a frame really takes.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)realNow; } }

		internal static void Reset()
		{
			now = realNow = 0;
			deltaTime = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
			frameLength = 0.02f;
		}

		internal static void Advance()
		{
			frameCount++;
			deltaTime = frameLength * timeScale;
			now += deltaTime;
			realNow += frameLength;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		internal object level;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static bool isEditor;
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// The working directory, unlike Unity, where this is the game's data folder.
		/// </summary>
		public static string dataPath { get { return Directory.GetCurrentDirectory(); } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static AsyncOperation LoadLevelAsync(string name) { return Async(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Async(index); }

		static AsyncOperation Async(object level)
		{
			AsyncOperation op = new AsyncOperation { level = level };
			Engine.loads.Add(op);
			return op;
		}

		public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }

		/// <summary>Writes a blank PNG of the screen size times superSize.</summary>
		public static void CaptureScreenshot(string path, int superSize = 1)
		{
			int w = Screen.width * Math.Max(1, superSize), h = Screen.height * Math.Max(1, superSize);
			File.WriteAllBytes(path, Texture2D.BlankPng(w, h));
			Debug.Log("Screenshot " + path + " " + w + "x" + h);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Goes into the same log as Log with no warning mark, unlike Unity, which logs it as a
		/// warning.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
	}

	/// <summary>Kept in memory; Save writes them to PlayerPrefs.txt in the working directory, read back when the program starts.</summary>
	public static class PlayerPrefs
	{
		public const string FileName = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		static PlayerPrefs()
		{
			if (!File.Exists(FileName)) return;
			foreach (string line in File.ReadAllLines(FileName))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				if (p[0] == "int") values[p[1]] = int.Parse(p[2], CultureInfo.InvariantCulture);
				else values[p[1]] = float.Parse(p[2], CultureInfo.InvariantCulture);
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var kv in values)
				lines.Add((kv.Value is int ? "int" : "float") + "\t" + kv.Key + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			File.WriteAllLines(FileName, lines);
		}

		/// <summary>Every key and value, for the host's prefs command.</summary>
		public static IDictionary<string, object> All { get { return values; } }

		public static void DeleteAll() { values.Clear(); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
	}

	/// <summary>Reads assets under Resources/ beside the program: .xml and .txt as TextAsset, .png as Texture2D.</summary>
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			foreach (string ext in new[] { ".xml", ".txt", ".png" })
			{
				string file = Path.Combine(Root, path + ext);
				if (File.Exists(file))
				{
					Object o = FromFile(file);
					return type.IsInstanceOfType(o) ? o : null;
				}
			}
			return null;
		}

		public static Object[] LoadAll(string folder, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Root, folder);
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
				{
					Object o = FromFile(f);
					if (o != null && type.IsInstanceOfType(o)) list.Add(o);
				}
			}
			return list.ToArray();
		}

		static Object FromFile(string file)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (file.EndsWith(".png")) return Texture2D.FromPng(name, File.ReadAllBytes(file));
			if (file.EndsWith(".xml") || file.EndsWith(".txt")) return new TextAsset { name = name, text = File.ReadAllText(file) };
			return null;
		}
	}

	public static class Random
	{
		/// <summary>
		/// Uses the fixed seed 1, which Reset restores, so every run draws the same numbers, unlike
		/// Unity, which seeds its generator differently each run.
		/// </summary>
		static System.Random rng = new System.Random(1);
		internal static void Reset() { rng = new System.Random(1); }
		/// <summary>Inclusive of both ends.</summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
		/// <summary>Excludes max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}
}
