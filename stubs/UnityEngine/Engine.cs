// Stand-in for the Unity engine: the frame loop that the host (the example or a test) runs, and the
// engine's static services: time, application, input, log, player prefs, resources, random numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Stand-in only: what the engine does between the scripts, run by the host one frame at a time.</summary>
	public static class Engine
	{
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal float due; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static GameObject mouseTarget;
		static double time;
		static long stamp, frame;
		const float Epsilon = 1e-4f;

		internal static IEnumerable<T> Live<T>() => objects.ToArray().Where(g => g.Live).SelectMany(g => g.parts.OfType<T>().ToArray());
		static IEnumerable<MonoBehaviour> Behaviours() => Live<MonoBehaviour>().Where(b => b.enabled && b.gameObject.Live);

		/// <summary>Calls a script's method by its name, if it has one; an exception is logged and the frame goes on.</summary>
		internal static void Call(Object target, string name, params object[] args)
		{
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[(type, name)] = m;
			}
			int count = m == null ? -1 : m.GetParameters().Length;
			if (count != 0 && count != args.Length) return;
			try { m.Invoke(target, count == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour m && !m.awoken && c.gameObject.Live)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				c.done = !c.routine.MoveNext();
				c.wait = c.done ? null : c.routine.Current;
				c.stamp = stamp;
				c.frame = frame;
				if (c.wait is WaitForSeconds w) c.due = Time.time + w.seconds;
			}
			catch (Exception e) { c.done = true; Debug.LogError(e); }
		}

		static void Resume(bool endOfFrame)
		{
			stamp++;
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && !c.owner) c.done = true;
				if (c.done) { coroutines.Remove(c); continue; }
				bool ready = c.stamp < stamp && (c.wait switch
				{
					WaitForEndOfFrame _ => endOfFrame,
					Coroutine n => n.done,
					WaitForSeconds _ => !endOfFrame && c.due <= Time.time + Epsilon,
					_ => !endOfFrame && c.frame < frame
				});
				if (ready) Step(c);
			}
		}

		/// <summary>A copy of a game object with its children and components, in the scene, its references into the original pointing into the copy.</summary>
		internal static T Copy<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Clone(source, map);
			foreach (Object o in map.Values) Remap(o, map);
			GameObject root = (GameObject)map[source];
			root.transform.parent = null;
			root.name = source.name + "(Clone)";
			root.prefab = false;
			objects.AddRange(map.Values.OfType<GameObject>());
			foreach (Component c in root.GetComponentsInChildren<Component>()) Awake(c);
			return (T)map[original];
		}

		static void Clone(GameObject g, Dictionary<Object, Object> map)
		{
			map[g] = g.Clone();
			foreach (Component c in g.parts)
			{
				Component copy = (Component)c.Clone();
				if (copy is MonoBehaviour m) m.awoken = m.started = false;
				map[c] = copy;
			}
			foreach (Transform child in g.transform.children) Clone(child.gameObject, map);
		}

		static object Remap(object value, Dictionary<Object, Object> map) =>
			value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;

		static void Remap(Object o, Dictionary<Object, Object> map)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					if (v is System.Collections.IList list)
					{
						System.Collections.IList copy = v is Array a ? (Array)a.Clone() : (System.Collections.IList)Activator.CreateInstance(v.GetType());
						for (int i = 0; i < list.Count; i++)
							if (copy is Array) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
						v = copy;
					}
					f.SetValue(o, Remap(v, map));
				}
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.parts.ToArray()) DestroyNow(c);
				g.transform.parent?.children.Remove(g.transform);
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.enabled && c.gameObject.Live) Call(b, "OnDisable");
				c.gameObject.parts.Remove(c);
			}
			o.destroyed = true;
		}

		/// <summary>Runs one frame of 0.02 s of scaled time with one physics step in it. True when a level was
		/// loaded in it: the old scene is gone, and the host builds the one that Application.loadedLevelName names.</summary>
		public static bool Frame()
		{
			frame++;
			Time.deltaTime = 0.02f * Time.timeScale;
			time += Time.deltaTime;
			Time.time = (float)time;
			MouseEvents();
			StartAll();
			if (Time.timeScale > 0)
			{
				foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
				Physics();
			}
			StartAll();
			foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time + Epsilon).OrderBy(i => i.due).ToArray())
			{
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method);
			}
			invokes.RemoveAll(i => !i.owner);
			Resume(false);
			foreach (Camera cam in Live<Camera>().Where(c => c.enabled))
				foreach (MonoBehaviour b in cam.gameObject.parts.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
					Call(b, "OnRenderImage", cam.source, cam.destination);
			Resume(true);
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
			if (!Application.loading) return false;
			Application.loading = false;
			foreach (GameObject g in objects.Where(g => g.InScene).ToArray()) DestroyNow(g);
			contacts.Clear();
			return true;
		}

		/// <summary>Runs frames for that many seconds of frames.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Frame();
		}

		/// <summary>Destroys every object, prefabs too, and sets time, input and the application back to their start.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear(); contacts.Clear();
			time = 0; Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Application.loading = Application.quitRequested = false;
			Application.loadedLevelName = null;
			Input.Reset();
		}

		static void StartAll()
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToArray())
			{
				b.started = true;
				Call(b, "Start");
			}
		}

		static void MouseEvents()
		{
			if (Input.buttonsDown.Contains(0) && Camera.main)
			{
				Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				mouseTarget = Live<Collider2D>().FirstOrDefault(c => c.Overlaps(p, 0, out _))?.gameObject;
				mouseTarget?.SendMessage("OnMouseDown");
			}
			if (Input.buttonsUp.Contains(0) && mouseTarget)
				mouseTarget.SendMessage("OnMouseUp");
		}

		/// <summary>Moves the bodies by their velocity; colliders that begin to overlap, one at least on a body,
		/// get OnTriggerEnter2D if either is a trigger, else OnCollisionEnter2D, and a body moving into the other bounces.</summary>
		static void Physics()
		{
			foreach (Rigidbody2D r in Live<Rigidbody2D>())
				r.transform.position += (Vector3)(r.velocity * Time.fixedDeltaTime);
			Collider2D[] colliders = Live<Collider2D>().Where(c => c.enabled).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.GetComponent<Rigidbody2D>(), rb = b.GetComponent<Rigidbody2D>();
					if (a.gameObject == b.gameObject || !ra && !rb || !a.Overlaps(b, out Vector2 n) || !now.Add((a, b)) || contacts.Contains((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						a.gameObject.SendMessage("OnTriggerEnter2D", b);
						b.gameObject.SendMessage("OnTriggerEnter2D", a);
						continue;
					}
					Bounce(ra, n);
					Bounce(rb, -n);
					a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
					b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
				}
			contacts = now;
		}

		static void Bounce(Rigidbody2D r, Vector2 normal)
		{
			float d = r ? Vector2.Dot(r.velocity, normal) : 0;
			if (d > 0) r.velocity = r.velocity - normal * (2 * d);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime => 0.02f;
		public static float timeScale = 1;
	}

	public static class Application
	{
		internal static bool loading;
		/// <summary>The level last loaded, kept for the host.</summary>
		public static string loadedLevelName { get; internal set; }
		/// <summary>Stand-in only: set by Quit, for the host.</summary>
		public static bool quitRequested { get; internal set; }
		/// <summary>The scene's objects are destroyed at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			loading = true;
		}
		public static void Quit() => quitRequested = true;
	}

	public enum KeyCode { None, Space, Escape, A, D, LeftArrow, RightArrow }

	/// <summary>The device: the host presses and releases keys and mouse buttons, moves the mouse and turns the wheel.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<int> buttons = new HashSet<int>();
		internal static readonly HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>();
		public static Vector3 mousePosition { get; set; }
		/// <summary>Stand-in only: what the wheel turned, read as the axis "Mouse ScrollWheel".</summary>
		public static float scrollWheel;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
		public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;

		/// <summary>Stand-in only: presses or releases a key; GetKeyDown is true in the next frame only.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}
		/// <summary>Stand-in only: presses or releases a mouse button.</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && buttons.Add(button)) buttonsDown.Add(button);
			if (!pressed && buttons.Remove(button)) buttonsUp.Add(button);
		}
		internal static void EndFrame() { down.Clear(); buttonsDown.Clear(); buttonsUp.Clear(); }
		internal static void Reset() { held.Clear(); buttons.Clear(); EndFrame(); mousePosition = default; scrollWheel = 0; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>Kept in a plain text file in the working directory, one "key TAB value" a line.</summary>
	public static class PlayerPrefs
	{
		const string File = "PlayerPrefs.txt";
		static Dictionary<string, int> values;
		static Dictionary<string, int> Values => values ??= System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		static void Save() => System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
	}

	public static class Resources
	{
		/// <summary>A Sprite for each file under Resources/path beside the program, named by its file name, if of that type.</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return !Directory.Exists(dir) ? new Object[0] : Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
				.Select(f => (Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) }).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>max excluded.</summary>
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
		/// <summary>max included.</summary>
		public static float Range(float min, float max) => (float)(min + (max - min) * (random.Next(int.MaxValue) / (int.MaxValue - 1.0)));
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = random.NextDouble() * 2 * Math.PI, r = Math.Sqrt(random.NextDouble());
				return new Vector2((float)(r * Math.Cos(angle)), (float)(r * Math.Sin(angle)));
			}
		}
	}

	public static class LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		/// <summary>-1 for a layer that is not defined.</summary>
		public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
	}

	/// <summary>Never drawn here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
