// Stand-in for the Unity engine's player loop: scenes, messages, Instantiate, Invoke,
// coroutines, fixed steps with the 2D physics, visibility and the frame clock. The host program
// (example/ or the tests) registers the scene builders and drives the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float time, rate; }
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator e; public object wait; public float until; public int frame; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Routine> routines = new List<Routine>();
		internal static bool building;
		/// <summary>Calls that a service answers at the start of the next frame.</summary>
		internal static List<Action> later = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string pendingScene;
		internal static AsyncOperation pendingAsync;
		static float fixedClock;

		/// <summary>Called with each scene's name as it loads.</summary>
		public static Action<string> sceneLoaded;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		public static string loadedScene;
		/// <summary>The exceptions that messages threw; like the engine, the loop logs them and goes on.</summary>
		public static List<Exception> exceptions = new List<Exception>();
		/// <summary>Resets of the plugins' static state, added by their stand-ins.</summary>
		internal static event Action resets;

		/// <summary>A fresh engine: no objects, no scenes loaded, clocks at zero, prefs read anew.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); invokes.Clear(); routines.Clear(); scenes.Clear(); exceptions.Clear(); later.Clear();
			pendingScene = null; pendingAsync = null; loadedScene = null; quit = false; building = false;
			fixedClock = 0;
			Time.Reset();
			Input.keysUp.Clear(); Input.pending.Clear();
			PlayerPrefs.Reload();
			// A fixed seed, so every reset gives the same random sequence; Unity seeds its
			// generator differently each run.
			Random.InitState(0);
			Physics2D.contacts.Clear();
			Application.openedURL = null;
			UICamera.fallThrough = null;
			resets?.Invoke();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>A GameObject kept out of the scene, to be cloned by Instantiate or a pool.</summary>
		public static GameObject Prefab(string name)
		{
			var go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		/// <summary>The scene's GameObjects, active or not, prefabs left out.</summary>
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => o.inScene).ToArray(); }

		internal static IEnumerable<Object> Find(Type type)
		{
			return SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => type.IsInstanceOfType(c));
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.keep && go.transform.parent == null) DestroyObject(go);
			// An unknown name makes First throw; Unity logs an error and loads nothing.
			loadedScene = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			sceneLoaded?.Invoke(name);
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in SceneObjects())
				if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
		}
		internal static void RequestScene(string name) { pendingScene = name; }

		/// <summary>Runs frames of 1/60 s until that many seconds of the host's clock have passed.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60);
			for (int i = 0; i < frames && !quit; i++) Frame();
		}

		/// <summary>One frame: starts, fixed steps, Update, invokes and coroutines, visibility, end of frame, scene switch.</summary>
		public static void Frame()
		{
			Time.Advance();
			Input.keysUp.Clear();
			Input.keysUp.AddRange(Input.pending);
			Input.pending.Clear();
			foreach (Action call in later.ToArray())
			{
				later.Remove(call);
				try { call(); }
				catch (Exception ex) { Log(ex); }
			}
			RunStarts();
			fixedClock += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedClock >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedClock -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.deltaTime = frameDelta;
			}
			// No LateUpdate is sent; Unity calls it on every component after the frame's Updates.
			Broadcast("Update");
			RunInvokes();
			RunRoutines(false);
			Renderer.CheckVisibility();
			RunRoutines(true);
			if (pendingAsync != null)
			{
				// Progress goes up 0.3 a frame and stops at 0.9, so a request reaches 0.3, 0.6 and
				// 0.9 over three frames and the scene loads in the fourth; Unity's progress
				// follows the real load.
				if (pendingAsync.progress >= 0.9f) { pendingAsync.isDone = true; pendingAsync.progress = 1; pendingScene = pendingAsync.scene; pendingAsync = null; }
				else pendingAsync.progress = Math.Min(0.9f, pendingAsync.progress + 0.3f);
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		static IEnumerable<Component> Live()
		{
			return SceneObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToArray())
				.Where(c => !(c is Behaviour b) || b.enabled).ToArray();
		}

		static void RunStarts()
		{
			foreach (Component c in Live())
			{
				if (c.started || !c.awoken || c.destroyed || !c.gameObject.activeInHierarchy) continue;
				c.started = true;
				if (Send(c, "Start", null) is IEnumerator e) StartRoutine((MonoBehaviour)c, null, e);
			}
		}

		internal static void Broadcast(string message)
		{
			foreach (Component c in Live())
				if (c.started && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, message, null);
		}

		/// <summary>Sends a message to every active component, as the engine does for OnApplicationPause.</summary>
		public static void BroadcastAll(string message, object arg)
		{
			foreach (Component c in Live()) Send(c, message, arg);
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			methods[(type, name, args)] = found;
			return found;
		}

		/// <summary>Calls the named method on the component, if it has one, with or without the argument.</summary>
		internal static object Send(Component c, string name, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 1);
			object[] args = new[] { arg };
			if (m == null || (arg == null && m.GetParameters()[0].ParameterType.IsValueType)) { m = FindMethod(c.GetType(), name, 0); args = null; }
			if (m == null) return null;
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException ex) { Log(ex.InnerException); return null; }
		}

		public static void Log(Exception ex)
		{
			exceptions.Add(ex);
			Console.WriteLine(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken) { c.awoken = true; Send(c, "Awake", null); }
			if (!c.enabledSent && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
			{
				c.enabledSent = true;
				Send(c, "OnEnable", null);
			}
		}

		internal static void Activate(GameObject go)
		{
			if (building) return;
			foreach (Component c in go.components.ToArray()) if (go.activeInHierarchy) Wake(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				routines.RemoveAll(r => r.owner == (object)c);
				if (c is Renderer renderer) renderer.visible = false;
				if (c.enabledSent) { c.enabledSent = false; Send(c, "OnDisable", null); }
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			go.transform.parent?.children.Remove(go.transform);
			foreach (GameObject o in Tree(go))
			{
				o.destroyed = true;
				foreach (Component c in o.components) { c.destroyed = true; if (c.awoken) Send(c, "OnDestroy", null); }
				objects.Remove(o);
			}
			invokes.RemoveAll(i => i.owner.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject o in Tree(child.gameObject)) yield return o;
		}

		/// <summary>Instantiate: a copy of the hierarchy whose references into itself point at the copy.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent = null)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			if (parent != null) copy.transform.SetParentLocal(parent);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object mapped))
							f.SetValue(c, mapped);
			if (copy.inScene && copy.activeInHierarchy) Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = c.CloneFor(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParentLocal(copy.transform);
			return copy;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				while (invokes.Contains(i) && !i.owner.destroyed && Time.time >= i.time - 1e-4f)
				{
					if (i.rate > 0) i.time += i.rate; else invokes.Remove(i);
					Send(i.owner, i.method, null);
				}
			}
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, string name, IEnumerator e)
		{
			var r = new Routine { owner = owner, name = name, e = e };
			routines.Add(r);
			Step(r);
			// The returned Coroutine is not tied to the routine, so a coroutine that yields it
			// resumes on the next frame rather than when that routine ends, as it would in Unity.
			return new Coroutine();
		}

		static void Step(Routine r)
		{
			r.frame = Time.frameCount;
			bool more;
			try { more = r.e.MoveNext(); }
			catch (Exception ex) { Log(ex); more = false; }
			if (!more) { routines.Remove(r); return; }
			r.wait = r.e.Current;
			if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (endOfFrame != r.wait is WaitForEndOfFrame) continue;
				if (!endOfFrame && r.frame == Time.frameCount) continue;
				if (r.wait is WaitForSeconds && Time.time < r.until - 1e-4f) continue;
				Step(r);
			}
		}
	}
}
