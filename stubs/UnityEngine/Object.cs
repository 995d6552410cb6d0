// Stand-in for the Unity engine: objects, game objects, components, transforms and the script base classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		/// <summary>A destroyed object equals null and is false, as in the engine.</summary>
		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => Engine.Copy(original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Engine.Copy(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object o) => Engine.pendingDestroy.Add(o);
		public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
		public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
		internal Object Clone() => (Object)MemberwiseClone();
	}

	public sealed class GameObject : Object
	{
		internal List<Component> parts = new List<Component>();
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;
		/// <summary>Stand-in only: a prefab and everything under it is out of the scene; it does not run and no find sees it.</summary>
		public bool prefab;
		bool active = true;

		/// <summary>A Transform subclass among the types, such as RectTransform, takes the place of the plain Transform.</summary>
		public GameObject(string name = "New Game Object", params Type[] components)
		{
			this.name = name;
			transform = (Transform)Attach(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
			Engine.objects.Add(this);
			foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
				AddComponent(t);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !destroyed && (transform.parent == null ? !prefab : transform.parent.gameObject.InScene);
		internal bool Live => InScene && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (active == value) return;
			if (!value && Live)
				foreach (Behaviour b in GetComponentsInChildren<Behaviour>().Where(b => b.enabled))
					Engine.Call(b, "OnDisable");
			active = value;
			if (value)
				foreach (Component c in GetComponentsInChildren<Component>())
					Engine.Awake(c);
		}

		Component Attach(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			parts.Add(c);
			return c;
		}

		/// <summary>Adds the types named by RequireComponent first; Awake runs at once on an active scene object.</summary>
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = Attach(t);
			Engine.Awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type t) => parts.FirstOrDefault(t.IsInstanceOfType);
		public T GetComponent<T>() => parts.OfType<T>().FirstOrDefault();

		/// <summary>This object and its active descendants.</summary>
		public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.parts.OfType<T>()).ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		internal IEnumerable<GameObject> Tree() =>
			new[] { this }.Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.Tree()));

		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in parts.OfType<MonoBehaviour>().ToArray())
				Engine.Call(b, methodName, value == null ? new object[0] : new[] { value });
		}

		/// <summary>
		/// Any tag string is accepted here, and one that matches nothing gives an empty array,
		/// unlike Unity, which throws for a tag not defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(g => g.Live && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			// This setter never calls OnEnable when enabled goes back to true, unlike Unity, which
			// calls it when the object is active.
			set
			{
				if (_enabled && !value && gameObject.Live) Engine.Call(this, "OnDisable");
				_enabled = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>Runs to the first yield at once; ends with its object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
		/// <summary>Calls the method of that name after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) =>
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time });
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();
		public Transform parent { get; internal set; }

		internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
		internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.TransformPoint(localPosition);
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		/// <summary>With worldPositionStays the world position and rotation are kept, else the local ones.</summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			parent?.children.Remove(this);
			parent = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}
		/// <summary>
		/// Only the names of direct children are compared, so a path such as "a/b" finds nothing,
		/// unlike Unity, which follows such paths down the hierarchy.
		/// </summary>
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
	}

	public class RectTransform : Transform { }

	public class ScriptableObject : Object
	{
		/// <summary>
		/// T is built by its constructor alone and no Awake or OnEnable is called, unlike Unity,
		/// which calls both when it creates the instance.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal float due;
		internal long stamp, frame;
		internal bool done;
	}

	public sealed class SerializeField : Attribute { }
	public sealed class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// min and max are dropped, while Unity keeps them in the attribute's public min and max
	/// fields.
	/// </summary>
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
