// The start: builds the scene named on the command line and runs the commands read from stdin, one a line, printing what they show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		/// <summary>
		/// Counts the Engine.Log entries already printed, so each "log" command prints only the
		/// entries added since the previous one.
		/// </summary>
		static int logShown;

		public static int Main(string[] args)
		{
			// Both cultures are set to invariant so that numbers parse and print with a dot,
			// whatever the machine's locale.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// The loader is assigned before the first Load below, so the scene named on the
			// command line is already built through Scenes.Load.
			Engine.LevelLoader = Scenes.Load;
			if (args.Length > 0) Engine.Load(args[0]);
			string line;
			// Reading stops when the engine asks to quit, when input ends, or when Run returns
			// false for "quit".
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			{
				// Blank lines and lines whose first non-space character is # are skipped as
				// comments.
				if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
				try
				{
					if (!Run(line, Console.Out)) break;
				}
				catch (Exception e)
				{
					// Reflective calls wrap the thrown exception in TargetInvocationException, so
					// the inner message is printed instead; an error never ends the loop.
					Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
				}
			}
			return 0;
		}

		/// <summary>Runs one command; false for quit.</summary>
		public static bool Run(string line, TextWriter output)
		{
			string[] w = Split(line);
			switch (w[0])
			{
				case "frames": Engine.Step(int.Parse(w[1])); break;
				case "press": Engine.Press(Key(w[1])); break;
				case "hold": Engine.Hold(Key(w[1])); break;
				case "release": Engine.Release(Key(w[1])); break;
				// The axis name is every word between the command and the last word, and the last
				// word is the value: "axis Mouse X 0.5" sets "Mouse X" to 0.5.
				case "axis": Engine.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), F(w[w.Length - 1])); break;
				case "mouse": Engine.Mouse(F(w[1]), F(w[2])); break;
				case "down": Engine.MouseDown(); break;
				case "up": Engine.MouseUp(); break;
				case "click": Engine.Click(F(w[1]), F(w[2])); break;
				// Takes the raw text after "button" and one more character, then trims it and
				// drops quotes, so `button Start Game` and `button "Start Game"` both name Start
				// Game.
				case "button": Engine.PressButton(line.Substring(line.IndexOf("button") + 7).Trim().Trim('"')); break;
				// The phase name is matched without regard to case, so "began" is accepted.
				case "touch": Engine.Touch(int.Parse(w[1]), F(w[2]), F(w[3]), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[4], true)); break;
				case "accel": Engine.Acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); break;
				case "send":
					Object(w[1]).SendMessage(w[2], w.Length > 3 ? Parse(w[3]) : null);
					break;
				// The NoResult sentinel tells a void method, which prints nothing, apart from one
				// that returns null, which prints "null".
				case "call": { object r = Call(w); if (r != NoResult) output.WriteLine(Describe(r)); } break;
				case "set": Set(w); break;
				case "show": Show(Object(w[1]), output); break;
				case "gizmos":
					Engine.DrawGizmos(w.Length > 1 ? Object(w[1]) : null);
					foreach (string shape in Gizmos.drawn) output.WriteLine(shape);
					break;
				case "gui": foreach (GuiEntry e in Engine.Gui) output.WriteLine(e); break;
				case "labels": foreach (string t in Labels()) output.WriteLine(t); break;
				case "prefs":
					// Ordinal sorting keeps the listing in a fixed order; extra words limit it to
					// those keys.
					foreach (var kv in PlayerPrefs.All.OrderBy(kv => kv.Key, StringComparer.Ordinal))
						if (w.Length == 1 || w.Contains(kv.Key)) output.WriteLine(kv.Key + " = " + Describe(kv.Value));
					break;
				case "log":
					for (; logShown < Engine.Log.Count; logShown++) output.WriteLine(Engine.Log[logShown]);
					break;
				case "scene": Engine.Load(w[1]); break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + w[0]); break;
			}
			return true;
		}

		// Words apart by spaces; a name with spaces goes in double quotes ("UI Root").
		static string[] Split(string line) { return Regex.Matches(line, "\"([^\"]*)\"|\\S+").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray(); }
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

		static GameObject Object(string path)
		{
			GameObject go = Engine.Find(path);
			if (go == null) throw new ArgumentException("no object " + path);
			return go;
		}

		static Component Component(string path, string type)
		{
			GameObject go = Object(path);
			// The short type name must match exactly; namespaces and base types are not
			// considered.
			foreach (Component c in go.GetComponents<Component>()) if (c.GetType().Name == type) return c;
			throw new ArgumentException("no component " + type + " on " + path);
		}

		/// <summary>A typed word: true/false, a whole number, a number, or text.</summary>
		static object Parse(string s)
		{
			bool b; int i; float f;
			// The order matters: "1" becomes an int rather than a float, "1.5" a float, "true" a
			// bool, and anything else stays text.
			if (bool.TryParse(s, out b)) return b;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			return s;
		}

		static object Convert(string s, Type type)
		{
			if (type == typeof(string)) return s;
			if (type.IsEnum) return Enum.Parse(type, s, true);
			// A vector is written as x,y,z, for example "1,2,3".
			if (type == typeof(Vector3)) { float[] v = s.Split(',').Select(F).ToArray(); return new Vector3(v[0], v[1], v[2]); }
			// A component type is found on the object at the given path; the word "null" gives
			// null.
			if (typeof(UnityEngine.Object).IsAssignableFrom(type) && type != typeof(GameObject)) return s == "null" ? null : Object(s).GetComponent(type);
			if (type == typeof(GameObject)) return s == "null" ? null : Object(s);
			// Any other type, such as int, float or bool, goes through ChangeType with the
			// invariant culture.
			return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
		}

		static readonly object NoResult = new object();

		static object Call(string[] w)
		{
			Component c = Component(w[1], w[2]);
			string[] args = w.Skip(4).ToArray();
			// The method is chosen by name and argument count only; each word is then converted to
			// the parameter's declared type.
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == w[3] && x.GetParameters().Length == args.Length);
			if (m == null) throw new ArgumentException("no public method " + w[3] + " with " + args.Length + " arguments on " + w[2]);
			object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
			object result = m.Invoke(c, values);
			if (m.ReturnType == typeof(void)) return NoResult;
			// An IEnumerator result from a MonoBehaviour is started as a coroutine, so calling a
			// coroutine method runs it; the enumerator is still returned and printed.
			if (result is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			return result;
		}

		static void Set(string[] w)
		{
			Component c = Component(w[1], w[2]);
			// The value is every remaining word joined by single spaces, so text of several words
			// needs no quotes.
			string value = string.Join(" ", w.Skip(4));
			FieldInfo f = c.GetType().GetField(w[3], BindingFlags.Instance | BindingFlags.Public);
			if (f != null) { f.SetValue(c, Convert(value, f.FieldType)); return; }
			PropertyInfo p = c.GetType().GetProperty(w[3], BindingFlags.Instance | BindingFlags.Public);
			if (p == null) throw new ArgumentException("no public member " + w[3] + " on " + w[2]);
			p.SetValue(c, Convert(value, p.PropertyType));
		}

		static IEnumerable<string> Labels()
		{
			// Only enabled labels are listed, each as "object name: text".
			foreach (UILabel l in UnityEngine.Object.FindSceneObjectsOfType(typeof(UILabel)))
				if (l.enabled) yield return l.gameObject.name + ": " + l.text;
		}

		static void Show(GameObject go, TextWriter output)
		{
			Transform t = go.transform;
			output.WriteLine("{0} active={1} (self {2}) tag={3}", go.name, go.activeInHierarchy, go.activeSelf, go.tag);
			output.WriteLine("  position {0} rotation {1} local {2} scale {3}", V(t.position), V(t.eulerAngles), V(t.localPosition), V(t.localScale));
			if (go.rigidbody != null) output.WriteLine("  velocity {0} angular {1} constraints {2}", V(go.rigidbody.velocity), V(go.rigidbody.angularVelocity), go.rigidbody.constraints);
			foreach (Component c in go.GetComponents<Component>())
			{
				// The transform is skipped because the two lines above already show it.
				if (c is Transform) continue;
				Behaviour b = c as Behaviour;
				Collider box = c as Collider;
				// "(disabled)" is added for a disabled Behaviour or Collider.
				output.WriteLine("  {0}{1}", c.GetType().Name, b != null && !b.enabled || box != null && !box.enabled ? " (disabled)" : "");
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
					output.WriteLine("    {0} = {1}", f.Name, Describe(f.GetValue(c)));
			}
		}

		/// <summary>
		/// Shows at most three decimals without trailing zeros: (1.5, 0, 2.333).
		/// </summary>
		static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", v.x, v.y, v.z); }

		public static string Describe(object v)
		{
			if (v == null) return "null";
			if (v is Component && ((Component)v).gameObject == null) return v.GetType().Name + " (on no object)";
			// Unity's implicit bool is false for a destroyed object, which is reported as "null
			// (destroyed)".
			if (v is UnityEngine.Object) return (UnityEngine.Object)v ? ((UnityEngine.Object)v).name : "null (destroyed)";
			if (v is Vector3) return V((Vector3)v);
			if (v is float) return ((float)v).ToString("0.####", CultureInfo.InvariantCulture);
			// Strings are handled before IEnumerable, because a string would otherwise be listed
			// character by character.
			if (v is string) return "\"" + v + "\"";
			if (v is IEnumerable)
			{
				List<string> items = new List<string>();
				foreach (object o in (IEnumerable)v) items.Add(Describe(o));
				// At most 20 items are shown, followed by the total: 25 items print 20, then ",
				// ... (25)".
				return "[" + string.Join(", ", items.Take(20)) + (items.Count > 20 ? ", ... (" + items.Count + ")" : "") + "]";
			}
			return System.Convert.ToString(v, CultureInfo.InvariantCulture);
		}
	}
}
