// Stand-in for the Unity engine's object model: objects, components, hierarchy, life cycle and
// messages, as far as the game's scripts call them. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		internal readonly int id = ++_nextId;
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return id; }
		internal Object CloneRaw() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// Only a GameObject can be copied here, so passing a component throws an
		/// InvalidCastException. Unity's Instantiate also accepts a component, copies its object
		/// and returns the copy's component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, t => { t.position = position; t.rotation = rotation; });
		}
		public static void Destroy(Object obj) { if ((object)obj != null) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? ((Component)obj).gameObject;
			g.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, prefab;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, where assigning a tag that is not
		/// defined throws.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { Transform p = transform.parent; return active && (p == null || p.gameObject.activeInHierarchy); }
		}
		internal bool inScene { get { return !destroyed && !transform.root.gameObject.prefab; } }
		internal bool live { get { return inScene && activeInHierarchy; } }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (type != typeof(Transform)) Engine.Woken(c);
			return c;
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			if (Engine.building) { active = value; return; }
			List<GameObject> sub = new List<GameObject>();
			transform.Collect(sub);
			List<bool> before = sub.ConvertAll(g => g.live);
			active = value;
			for (int i = 0; i < sub.Count; i++)
			{
				if (before[i] == sub[i].live) continue;
				foreach (Component c in sub[i].components.ToArray())
				{
					if (value) Engine.Wake(c);
					else Engine.Disable(c);
				}
			}
		}

		/// <summary>
		/// The whole string is compared with the object's name, so a path such as "Panel/Button"
		/// finds nothing. Unity's Find treats a string containing '/' as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.Find(g => g.name == name && g.live); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// An undefined tag gives an empty array in this stub, whereas Unity throws for a tag
			// that is not defined.
			return Engine.objects.FindAll(g => g.tag == tag && g.live).ToArray();
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in components.ToArray()) found |= Engine.Call(c, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, enabledCalled, started;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }
	}

	/// <summary>
	/// Behaviour has no enabled flag here, so a component cannot be switched off on its own. In
	/// Unity, a disabled Behaviour gets no Update calls.
	/// </summary>
	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Find(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.done = true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		internal void Collect(List<GameObject> list)
		{
			list.Add(gameObject);
			foreach (Transform t in children) t.Collect(list);
		}

		public Vector3 position
		{
			// Parent scale is left out here, so localScale never affects position. In Unity, a
			// child's world position includes its parents' scale.
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The range is ignored here, unlike Unity's RangeAttribute, which keeps min and max.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	/// <summary>The host's side of the engine: scenes, the frame loop and the object registry.</summary>
	public static class Engine
	{
		public const float Step = 1f / 60;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<Component> _sleeping;
		static object _pendingLevel;
		static float _fixedTime;

		public static string sceneName { get; private set; }
		internal static bool building { get { return _sleeping != null; } }

		public static void AddScene(string name, Action builder) { scenes.Add(new KeyValuePair<string, Action>(name, builder)); }

		/// <summary>Forgets every object, scene and setting, as a new start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
			objects.Clear(); destroyQueue.Clear(); coroutines.Clear(); scenes.Clear();
			_pendingLevel = null; _fixedTime = 0; Physics.Clear();
			Time.timeScale = 1; Time.time = Time.deltaTime = 0;
			Input.Clear(); Application.isEditor = false;
		}

		public static void MakePrefab(GameObject g) { g.prefab = true; }

		/// <summary>The active objects of the scene, each root followed by its children.</summary>
		public static List<GameObject> Scene()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in objects) if (g.transform.parent == null && g.inScene) g.transform.Collect(list);
			return list.FindAll(g => g.live);
		}

		internal static void Woken(Component c)
		{
			if (_sleeping != null) _sleeping.Add(c);
			else if (c.gameObject.live) Wake(c);
		}

		internal static void Wake(Component c)
		{
			if (c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake", null); }
			if (!c.enabledCalled && c.gameObject.live) { c.enabledCalled = true; Call(c, "OnEnable", null); }
		}

		internal static void Disable(Component c)
		{
			if (!c.enabledCalled) return;
			c.enabledCalled = false;
			Call(c, "OnDisable", null);
		}

		public static void LoadScene(object level) { _pendingLevel = level; LoadPending(); }

		internal static void LoadLevel(object level) { _pendingLevel = level; }

		static void LoadPending()
		{
			object level = _pendingLevel;
			_pendingLevel = null;
			int index = level is int ? (int)level : scenes.FindIndex(s => s.Key == (string)level);
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keep) Kill(g);
			FlushDestroyed();
			sceneName = scenes[index].Key;
			_sleeping = new List<Component>();
			try { scenes[index].Value(); }
			finally
			{
				List<Component> woken = _sleeping;
				_sleeping = null;
				foreach (Component c in woken) if (c.gameObject.live) Wake(c);
			}
		}

		internal static GameObject Clone(GameObject original, Action<Transform> place)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (Object o in map.Values) if (o is Component) Remap(o, map);
			if (place != null) place(copy.transform);
			List<GameObject> sub = new List<GameObject>();
			copy.transform.Collect(sub);
			foreach (GameObject g in sub) foreach (Component c in g.components.ToArray()) Woken(c);
			return copy;
		}

		static GameObject CloneTree(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = new GameObject(g.name);
			c.tag = g.tag; c.layer = g.layer; c.active = g.active;
			map[g] = c; map[g.transform] = c.transform;
			c.transform.parent = parent;
			c.transform.localPosition = g.transform.localPosition;
			c.transform.localRotation = g.transform.localRotation;
			c.transform.localScale = g.transform.localScale;
			foreach (Component k in g.components)
			{
				if (k is Transform) continue;
				// The copy takes every field, private and unserialized ones included. Unity copies
				// only serialized fields and remaps references inside lists as well, whereas Remap
				// below only redirects direct Object fields and Object arrays.
				Component n = (Component)k.CloneRaw();
				n.gameObject = c; n.awoken = n.enabledCalled = n.started = false;
				c.components.Add(n);
				map[k] = n;
			}
			foreach (Transform t in g.transform.children) CloneTree(t.gameObject, c.transform, map);
			return c;
		}

		static void Remap(Object o, Dictionary<Object, Object> map)
		{
			for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(o);
					Object found;
					if (v is Object && map.TryGetValue((Object)v, out found)) f.SetValue(o, found);
					else if (v is Object[])
					{
						Object[] a = (Object[])((Array)v).Clone();
						for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out found)) a[i] = found;
						f.SetValue(o, a);
					}
				}
		}

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			return methods[key] = m;
		}

		/// <summary>Calls a message by name on one component; an exception is printed, as the engine does.</summary>
		internal static bool Call(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg }); }
			catch (TargetInvocationException e) { Console.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException); }
			return true;
		}

		static List<Component> Live()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject g in objects.ToArray()) if (g.live) list.AddRange(g.components);
			return list;
		}

		static void Each(string message)
		{
			foreach (Component c in Live()) if (c.started && !c.destroyed && c.gameObject.live) Call(c, message, null);
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			for (bool again = true; again;)
			{
				again = false;
				foreach (Component c in Live())
					if (!c.started && c is MonoBehaviour && c.awoken && c.gameObject.live) { c.started = again = true; Call(c, "Start", null); }
			}
			for (_fixedTime += Step * Time.timeScale; _fixedTime >= Step * 0.999f; _fixedTime -= Step)
			{
				Time.deltaTime = Step;
				Each("FixedUpdate");
				Physics.Simulate(Step);
			}
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Each("Update");
			RunCoroutines(false);
			Each("LateUpdate");
			RunCoroutines(true);
			Input.EndFrame();
			FlushDestroyed();
			if (_pendingLevel != null) LoadPending();
		}

		static void FlushDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is GameObject) Kill((GameObject)o);
				else
				{
					Component c = (Component)o;
					Disable(c);
					if (c.awoken) Call(c, "OnDestroy", null);
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
			}
		}

		static void Kill(GameObject g)
		{
			List<GameObject> sub = new List<GameObject>();
			g.transform.Collect(sub);
			foreach (GameObject s in sub)
				foreach (Component c in s.components)
				{
					Disable(c);
					if (c.awoken) Call(c, "OnDestroy", null);
				}
			g.transform.parent = null;
			foreach (GameObject s in sub)
			{
				s.destroyed = true;
				s.components.ForEach(c => c.destroyed = true);
				objects.Remove(s);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.wait = null;
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e); c.done = true; break; }
				if (!more) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) y = Time.time + ((WaitForSeconds)y).seconds;
				c.wait = y;
				return;
			}
			c.done = true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.owner.destroyed || !c.owner.gameObject.live) { coroutines.Remove(c); continue; }
				object w = c.wait;
				bool ready = endOfFrame ? w is WaitForEndOfFrame
					: w == null || (w is float && Time.time >= (float)w - 1e-5f) || (w is WWW && ((WWW)w).isDone);
				if (ready) Advance(c);
			}
		}
	}
}
