// Engine stand-in (Unity): the one scene, the frame loop and the host API (Engine) that the host program and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>One line of the last frame's IMGUI draw list.</summary>
	public class GuiEntry
	{
		public string Kind;
		public string Text;
		public Rect Rect;
		public override string ToString() { return string.Format("{0} \"{1}\" at ({2:0.#}, {3:0.#}) size {4:0.#} x {5:0.#}", Kind, Text, Rect.x, Rect.y, Rect.width, Rect.height); }
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> destroys = new List<Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static object pendingLevel;
		static int loading;
		static double fixedTime;

		class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

		/// <summary>Builds a level, given its name (or its index when Levels has no name for it); set by the host.</summary>
		public static Action<object> LevelLoader;
		/// <summary>The names of the levels by index, as a build lists them; filled by the host, emptied by Reset.</summary>
		public static readonly List<string> Levels = new List<string>();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static List<GuiEntry> Gui = new List<GuiEntry>();
		public static bool QuitRequested;
		public static Vector3 Acceleration { get { return Input.accel; } set { Input.accel = value; } }
		/// <summary>Real seconds a frame lasts (0.02 by default, back to it on Reset): a slower or faster machine.</summary>
		public static float FrameTime { get { return Time.frameLength; } set { Time.frameLength = value; } }

		/// <summary>An empty scene, time, input, prefs, GUI, logs and level list.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			loads.Clear();
			pendingLevel = null;
			loading = 0;
			fixedTime = 0;
			Time.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Log.Clear();
			Errors.Clear();
			Gui = new List<GuiEntry>();
			GUI.Reset();
			QuitRequested = false;
			Application.isEditor = false;
			Application.loadedLevelName = "";
			Levels.Clear();
			Random.Reset();
			Physics.Reset();
			Social.Active = null;
		}

		/// <summary>Empties the scene (but for objects kept on load) and builds the level through LevelLoader, waking its objects after.</summary>
		public static void Load(object level)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			string name = level as string ?? (level is int && (int)level < Levels.Count ? Levels[(int)level] : null);
			Application.loadedLevelName = name ?? "";
			Build(() => { if (LevelLoader != null) LevelLoader(name ?? level); else Debug.Log("No level loader for level " + level); });
		}

		/// <summary>Runs build with waking held back, then wakes what it made, as a scene load does.</summary>
		public static void Build(Action build)
		{
			int first = objects.Count;
			loading++;
			try { build(); }
			finally { loading--; }
			if (loading > 0) return;
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
				if (!go.destroyed && go.transform.parent == null) WakeTree(go.transform);
		}

		/// <summary>Marks go as an asset: outside the scene, copied into it by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			MarkPrefab(go.transform);
			return go;
		}

		static void MarkPrefab(Transform t)
		{
			t.gameObject.isPrefab = true;
			objects.Remove(t.gameObject);
			foreach (Transform c in t.children) MarkPrefab(c);
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) StepOne();
		}

		static void StepOne()
		{
			Time.Advance();
			foreach (Behaviour b in Behaviours())
				if (b.awoken && !b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			fixedTime += Time.deltaTime;
			float dt = Time.deltaTime;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Phase("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = dt;
			Phase("Update");
			RunInvokes();
			RunCoroutines();
			Phase("LateUpdate");
			RunLoads();
			GUI.BeginFrame();
			foreach (Behaviour b in Behaviours())
				if (b.started && b.isActiveAndEnabled && Handles(b.GetType(), "OnGUI"))
				{
					GUI.BeginScript();
					// Unlike Unity, which calls OnGUI once for every GUI event (layout, repaint
					// and input), often several times a frame, each OnGUI here runs once a frame.
					Call(b, "OnGUI", null);
				}
			Gui = GUI.EndFrame();
			foreach (Camera cam in Camera.allCameras) foreach (Component c in cam.gameObject.components.ToArray()) if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled) Call(c, "OnPostRender", null);
			RunDestroys();
			Input.EndFrame();
		}

		// -- host input --
		public static void Press(KeyCode k) { Input.Press(k); }
		public static void Hold(KeyCode k) { Input.Hold(k); }
		public static void Release(KeyCode k) { Input.Release(k); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void Mouse(float x, float y) { Input.mouseGui = new Vector2(x, y); }
		public static void MouseDown() { Input.MouseDown(); }
		public static void MouseUp() { Input.MouseUp(); GUI.click = Input.mouseGui; }
		public static void Click(float x, float y) { Mouse(x, y); Input.MouseClick(); GUI.click = Input.mouseGui; }
		public static void PressButton(string caption) { GUI.pressed = caption; }
		public static void Touch(int id, float x, float y, TouchPhase phase) { Input.SetTouch(id, new Vector2(x, Screen.height - y), phase); }

		/// <summary>The editor's gizmo pass: OnDrawGizmos of every object, then OnDrawGizmosSelected of the selected one, if any.</summary>
		public static void DrawGizmos(GameObject selected = null)
		{
			Gizmos.drawn.Clear();
			Phase("OnDrawGizmos", false);
			if (selected != null) selected.SendMessage("OnDrawGizmosSelected");
		}

		// -- the scene --
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<Behaviour> Behaviours()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Behaviour) yield return (Behaviour)c;
		}

		static void Phase(string method, bool needStart = true)
		{
			foreach (Behaviour b in Behaviours())
				if ((b.started || !needStart) && b.isActiveAndEnabled && Handles(b.GetType(), method)) Call(b, method, null);
		}

		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static bool PathMatches(GameObject go, string path)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.name != parts[i]) return false;
				t = t.parent;
			}
			return !path.StartsWith("/") || t == null;
		}

		/// <summary>A GameObject by name or Parent/Child path, an active one first, else an inactive one.</summary>
		public static GameObject Find(string path)
		{
			return GameObject.Find(path) ?? objects.Find(go => PathMatches(go, path));
		}

		static readonly Dictionary<string, Type> typeNames = new Dictionary<string, Type>();
		internal static Type TypeByName(string name)
		{
			Type t;
			if (!typeNames.TryGetValue(name, out t))
			{
				Assembly a = typeof(Engine).Assembly;
				t = a.GetType("UnityEngine." + name) ?? a.GetType(name);
				typeNames[name] = t;
			}
			return t;
		}

		// -- waking, activation, destroying --
		internal static void Added(Component c)
		{
			if (loading == 0 && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Call(c, "Awake", null);
			if (c is Behaviour && ((Behaviour)c).isActiveAndEnabled) Call(c, "OnEnable", null);
		}

		static void WakeTree(Transform t)
		{
			if (t.gameObject.isPrefab || !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components.ToArray()) if (!c.destroyed) Wake(c);
			foreach (Transform child in t.children.ToArray()) WakeTree(child);
		}

		internal static List<Behaviour> EnabledBehaviours(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true)) if (b.awoken && b.isActiveAndEnabled) list.Add(b);
			return list;
		}

		internal static void ActivationChanged(GameObject go, List<Behaviour> wasOn)
		{
			if (loading > 0 || go.isPrefab) return;
			foreach (Behaviour b in wasOn)
				if (!b.isActiveAndEnabled)
				{
					Call(b, "OnDisable", null);
					if (b is MonoBehaviour)
					{
						StopCoroutines((MonoBehaviour)b, null);
						CancelInvoke((MonoBehaviour)b, null);
					}
				}
			foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
				if (b.awoken && b.isActiveAndEnabled && !wasOn.Contains(b)) Call(b, "OnEnable", null);
			WakeTree(go.transform);
		}

		internal static void ScheduleDestroy(Object o) { destroys.Add(o); }

		static void RunDestroys()
		{
			Object[] due = destroys.ToArray();
			destroys.Clear();
			foreach (Object o in due) if (!Object.IsNull(o)) DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			Component c = o as Component;
			// Unlike Unity, which refuses to destroy a Transform and logs an error, a Transform
			// handed here takes its whole GameObject with it.
			if (c is Transform) go = c.gameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component comp in go.components.ToArray()) DestroyComponent(comp);
				go.transform.SetParentKeepLocal(null);
				objects.Remove(go);
				go.destroyed = true;
			}
			else if (c != null)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable", null);
			if (c.awoken) Call(c, "OnDestroy", null);
			c.destroyed = true;
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, null);
				CancelInvoke((MonoBehaviour)c, null);
			}
		}

		// -- messages --
		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !m.ContainsGenericParameters) list.Add(m);
				found = list.ToArray();
				methods[key] = found;
			}
			return found;
		}

		static bool Handles(Type type, string name) { return Methods(type, name).Length > 0; }

		/// <summary>Calls a message method by name, as Unity does, logging what it throws; a returned IEnumerator runs as a coroutine.</summary>
		internal static object Call(Component target, string name, object arg)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = ms[0];
			foreach (MethodInfo c in ms)
				if ((c.GetParameters().Length == 1) == (arg != null)) { m = c; break; }
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour) return StartCoroutine((MonoBehaviour)target, (IEnumerator)result, name);
				return result;
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			string line = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(line);
			Log.Add(line);
		}

		// -- coroutines and Invoke --
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e)
			{
				LogException(e);
				co.done = true;
				return;
			}
			object y = co.routine.Current;
			// Only a Coroutine or AsyncOperation is waited on, and a WaitForSeconds by time. Any
			// other yielded value, such as a WaitForFixedUpdate or WaitForEndOfFrame, resumes at
			// the next frame's coroutine pass. Unity instead resumes those after the next fixed
			// step and at the end of the same frame.
			co.waitingOn = y is Coroutine || y is AsyncOperation ? y : null;
			co.waitUntil = y is WaitForSeconds ? Time.now + ((WaitForSeconds)y).seconds : 0;
			co.resumeFrame = Time.frameCount + 1;
		}

		static bool Alive(MonoBehaviour owner) { return !Object.IsNull(owner) && owner.gameObject.activeInHierarchy; }

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && !Alive(co.owner)) co.done = true;
				if (co.done) { coroutines.Remove(co); continue; }
				if (Time.frameCount < co.resumeFrame || Time.now < co.waitUntil - 1e-6) continue;
				if (co.waitingOn is Coroutine && !((Coroutine)co.waitingOn).done) continue;
				if (co.waitingOn is AsyncOperation && !((AsyncOperation)co.waitingOn).isDone) continue;
				Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in coroutines) if (co.owner == owner && (method == null || co.method == method)) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.now + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Exists(i => i.owner == owner && i.method == method); }

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (!Alive(i.owner)) { invokes.Remove(i); continue; }
				if (Time.now < i.due - 1e-6) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method, null);
			}
		}

		// -- level loading --
		static void RunLoads()
		{
			foreach (AsyncOperation op in loads.ToArray())
			{
				if (op.progress >= 0.9f - 1e-4f)
				{
					loads.Remove(op);
					op.progress = 1;
					op.isDone = true;
					Load(op.level);
				}
				else op.progress = Math.Min(0.9f, op.progress + 0.3f);
			}
			if (pendingLevel != null)
			{
				object level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		// -- Instantiate --
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(go.transform, null, map);
			root.name = go.name + "(Clone)";
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			foreach (var pair in map)
				if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			if (loading == 0) WakeTree(root.transform);
			return go == original ? root : map[original];
		}

		static GameObject CloneTree(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject src = t.gameObject;
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			map[t] = go.transform;
			go.transform.SetParentKeepLocal(parent);
			go.transform.localPosition = t.localPosition;
			go.transform.localRotation = t.localRotation;
			go.transform.localScale = t.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy;
				if (c is MonoBehaviour)
				{
					copy = (Component)Activator.CreateInstance(c.GetType());
					((Behaviour)copy).enabledFlag = ((Behaviour)c).enabledFlag;
				}
				else
				{
					copy = (Component)c.ShallowCopy();
					copy.awoken = false;
					if (copy is Behaviour) ((Behaviour)copy).started = false;
					copy.OnCloned();
				}
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in t.children) CloneTree(child, go.transform, map);
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] fields, deep for arrays, lists and [Serializable] classes.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					object v;
					if (TryCopy(f.GetValue(from), f.FieldType, map, out v)) f.SetValue(to, v);
				}
		}

		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
			if (value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped)) copy = mapped;
				return true;
			}
			if (type.IsValueType) return true;
			if (type.IsArray)
			{
				Array a = (Array)value, b = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (TryCopy(a.GetValue(i), type.GetElementType(), map, out e)) b.SetValue(e, i); }
				copy = b;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)value, b = (IList)Activator.CreateInstance(type);
				Type et = type.GetGenericArguments()[0];
				foreach (object item in a) { object e; TryCopy(item, et, map, out e); b.Add(e); }
				copy = b;
				return true;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				copy = Activator.CreateInstance(type);
				CopyFields(value, copy, type, map);
				return true;
			}
			return false;
		}
	}
}
