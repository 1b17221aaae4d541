// The runtime that plays Unity's part (not a Unity type): the live objects, the frame loop (fixed 1/30 s
// frames), engine messages sent by name, coroutines and Invoke, Destroy at the end of the frame, level loading
// (the level's object and script, a main camera, then the host's scene table), and blank placeholders for the
// public fields of the scripts a level places. The host (player/) drives it with Frame().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// host side: places a level's other objects (Place) and sets the Inspector values no placeholder stands for
		public static Action<string> BuildScene;
		// scripts whose unassigned GameObject fields hold prefabs (kept out of the scene), besides fields named Prefab*
		public static List<string> PrefabHolders = new List<string>();
		public static bool HasQuit { get; private set; }
		// names the level's scene does not hold: GameObject.Find makes no blank for them (reset at each level load)
		public static List<string> Absent = new List<string>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string pendingLevel;
		internal static Camera mainCamera;
		internal static bool quitCancelled;

		private class Delayed
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		private static List<Delayed> invokes = new List<Delayed>();
		private static List<Object> toDestroy = new List<Object>();
		private static List<Component> toWake;	// while a level is built: Awake waits until every object exists
		private static bool quitting;
		private static Dictionary<string, Type> types = new Dictionary<string, Type>();
		private static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		// one frame: input, Start of new scripts, Update, coroutines and Invokes due, OnGUI, destroys, a pending level
		public static void Frame()
		{
			Time.Advance();
			Input.Latch();
			foreach (Component c in Scripts())
				if (!c.started && Live(c))
				{
					c.started = true;
					Send(c, "Start");
				}
			foreach (Component c in Scripts())
				if (c.started && Live(c))
					Send(c, "Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.active)
					coroutines.Remove(co);
				else if (co.Ready)
					co.Step();
			}
			foreach (Delayed call in invokes.Where(i => i.time <= Time.time).ToArray())
			{
				invokes.Remove(call);
				if (!call.owner.destroyed)
					Send(call.owner, call.method);
			}
			GUI.BeginFrame();
			foreach (Component c in Scripts())
				if (c.started && Live(c))
					Send(c, "OnGUI");
			GUI.EndFrame();
			foreach (Object o in toDestroy.ToArray())
				DestroyNow(o);
			toDestroy.Clear();
			if (pendingLevel != null)
				LoadLevel(pendingLevel);
		}

		// destroys every object not kept by DontDestroyOnLoad and builds the level's scene
		public static void LoadLevel(string level)
		{
			Console.WriteLine("Level: " + level);
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep)
					DestroyNow(go);
			Application.loadedLevelName = level;
			Absent.Clear();
			toWake = new List<Component>();
			Place(level, level);
			mainCamera = (Camera)Place("Main Camera", "Camera").GetComponent(typeof(Camera));
			if (BuildScene != null)
				BuildScene(level);
			foreach (Component c in toWake.ToArray())
				if (c is MonoBehaviour && c.GetType().Assembly != typeof(Engine).Assembly)
					Fill((MonoBehaviour)c);
			List<Component> wake = toWake;
			toWake = null;
			foreach (Component c in wake)
				Wake(c);
		}

		// a new object in the scene with the named components (names that are no component type are skipped);
		// an object holding a camera stands at z -10, and ahead of the others: its scripts start first, so the
		// scripts that look through the level's cameras in their Start find them set up
		public static GameObject Place(string name, params string[] components)
		{
			GameObject go = new GameObject(name, true);
			foreach (string type in components)
			{
				Type t = TypeByName(type);
				if (t != null)
					go.AddComponent(t);
				if (t == typeof(Camera))
				{
					go.transform.position = new Vector3(0f, 0f, -10f);
					objects.Remove(go);
					objects.Insert(0, go);
				}
			}
			return go;
		}

		// unassigned public fields of a placed script get a blank object named after the field (PrefabXxx -> Xxx)
		private static void Fill(MonoBehaviour script)
		{
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				Type t = f.FieldType;
				if (f.GetValue(script) != null || !(typeof(Object).IsAssignableFrom(t) || t == typeof(GUIStyle)) || t.IsAbstract)
					continue;
				bool prefab = f.Name.StartsWith("Prefab") || PrefabHolders.Contains(script.GetType().Name);
				string name = f.Name.StartsWith("Prefab") ? f.Name.Substring(6) : f.Name;
				object value;
				if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					GameObject go = new GameObject(name, !prefab);
					if (!prefab)
						go.transform.SetParent(script.transform);
					value = t == typeof(GameObject) ? (object)go : go.AddComponent(t);
					if (value is AudioSource)	// the scene's sound: a blank clip of a second
						((AudioSource)value).clip = new AudioClip { name = name, length = 1f };
				}
				else
				{
					value = Activator.CreateInstance(t);
					if (value is Object)
						((Object)value).name = name;
				}
				f.SetValue(script, value);
			}
		}

		// a component or game script type by its class name, from every loaded assembly
		public static Type TypeByName(string name)
		{
			Type found;
			if (!types.TryGetValue(name, out found))
			{
				found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
					.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
				types[name] = found;
			}
			return found;
		}

		public static IEnumerable<GameObject> Roots
		{
			get { return objects.Where(go => go.transform.parent == null).ToArray(); }
		}

		public static Component[] ComponentsOf(GameObject go)
		{
			return go.components.ToArray();
		}

		// calls a method by name, private too (as an EZGUI button's method-to-invoke, iTween's oncomplete); false when
		// there is none
		public static bool Call(Object target, string method)
		{
			if (Method(target.GetType(), method) == null)
				return false;
			Send(target, method);
			return true;
		}

		// a message to every live script (OnApplicationFocus, OnApplicationPause, ...)
		public static void SendAll(string message, params object[] args)
		{
			foreach (Component c in Scripts())
				if (Live(c))
					Send(c, message, args);
		}

		// an exception thrown by game code is printed (its innermost cause), and the frame goes on (as Unity's console)
		public static void Report(Exception e)
		{
			while (e.InnerException != null)
				e = e.InnerException;
			string at = (e.StackTrace ?? string.Empty).Split('\n')[0].Trim();
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + at);
		}

		internal static void Quit()
		{
			if (quitting)
				return;
			quitting = true;
			quitCancelled = false;
			SendAll("OnApplicationQuit");
			quitting = false;
			HasQuit = !quitCancelled;
		}

		internal static void Send(Object target, string message, params object[] args)
		{
			MethodInfo m = Method(target.GetType(), message);
			if (m == null)
				return;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		private static MethodInfo Method(Type type, string name)
		{
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name);
				methods[key] = m;
			}
			return m;
		}

		private static IEnumerable<Component> Scripts()
		{
			return objects.ToArray().SelectMany(go => go.components.ToArray()).Where(c => !(c is Transform));
		}

		private static bool Live(Component c)
		{
			return !c.destroyed && c.gameObject.active;
		}

		internal static void Later(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Delayed { owner = owner, method = method, time = time });
		}

		// a plug-in's singleton: the script on a new object of its name, kept across level loads
		internal static T Singleton<T>() where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name, true);
			go.keep = true;
			return (T)go.AddComponent(typeof(T));
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = go;
			go.components.Add(c);
			if (toWake != null)
				toWake.Add(c);
			else
				Wake(c);
			return c;
		}

		// Awake once, when the object is (or first becomes) active in the scene; then OnEnable
		private static void Wake(Component c)
		{
			if (c.awoken || c.destroyed || !c.gameObject.inScene || !c.gameObject.active)
				return;
			c.awoken = true;
			Send(c, "Awake");
			if (Live(c))
				Send(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awoken)
					Wake(c);
				else
					Send(c, go.active ? "OnEnable" : "OnDisable");
			}
		}

		// FindObjectsOfType: what exists in the scene, on active objects
		internal static Object[] FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
				if (go.active)
					found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
			return found.ToArray();
		}

		// Instantiate (the game clones GameObjects only): a copy of the object tree, each component copied field by
		// field (shallow), in the scene
		internal static Object Clone(Object original)
		{
			GameObject go = (GameObject)original;
			GameObject clone = CloneTree(go, null);
			clone.name = go.name + "(Clone)";
			WakeTree(clone);
			return clone;
		}

		private static GameObject CloneTree(GameObject source, Transform parent)
		{
			GameObject go = new GameObject(source.name, true);
			go.layer = source.layer;
			Transform t = go.transform, s = source.transform;
			t.SetParent(parent);
			t.localPosition = s.localPosition;
			t.localEulerAngles = s.localEulerAngles;
			t.localScale = s.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)c.Copy();
				copy.gameObject = go;
				copy.awoken = copy.started = false;
				go.components.Add(copy);
			}
			foreach (Transform child in s.children)
				CloneTree(child.gameObject, t);
			if (!source.active)
				go.active = false;
			return go;
		}

		private static void WakeTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				Wake(c);
			foreach (Transform child in go.transform.children.ToArray())
				WakeTree(child.gameObject);
		}

		internal static void Destroy(Object obj, bool now)
		{
			if (obj == null)
				return;
			if (now)
				DestroyNow(obj);
			else
				toDestroy.Add(obj);
		}

		private static void DestroyNow(Object obj)
		{
			if (obj == null)
				return;
			Component c = obj as Component;
			GameObject go = obj as GameObject;
			if (c != null)
			{
				if (c.awoken && c.gameObject.active)
					Send(c, "OnDisable");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component part in go.components.ToArray())
					if (!(part is Transform))
						DestroyNow(part);
				go.transform.SetParent(null);
				go.transform.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else
				obj.destroyed = true;
		}
	}
}
