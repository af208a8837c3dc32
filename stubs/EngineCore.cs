// Stand-in for the game engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int _nextId;
		[NonSerialized] internal bool _destroyed, _destroyPending;
		[NonSerialized] int _id = ++_nextId;
		[NonSerialized] string _name = "";

		public virtual string name { get => _name; set => _name = value; }
		public int GetInstanceID() => _id;

		internal static bool Same(Object a, Object b)
		{
			bool an = a is null, bn = b is null;
			if (an && bn) return true;
			if (bn) return a._destroyed;
			if (an) return b._destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object a, Object b) => Same(a, b);
		public static bool operator !=(Object a, Object b) => !Same(a, b);
		public override bool Equals(object o) => (o is null || o is Object) && Same(this, o as Object);
		public override int GetHashCode() => _id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj is null || obj._destroyed) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			if (t > 0) EngineLoop.DestroyLater(obj, t);
			else if (EngineLoop.InFrame) { if (!obj._destroyPending) { obj._destroyPending = true; EngineLoop.Pending.Add(obj); } }
			else obj.DestroyNow();
		}
		internal virtual void DestroyNow() => _destroyed = true;
		internal Object ShallowClone() { var o = (Object)MemberwiseClone(); o._id = ++_nextId; o._destroyed = o._destroyPending = false; return o; }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (GameObject go in EngineLoop.Objects.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy) continue;
				if (go is T g) r.Add(g);
				foreach (Component c in go._components) if (c is T t) r.Add(t);
			}
			return r.ToArray();
		}

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, false, null, null);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
	}

	public sealed partial class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> _components = new List<Component>();
		[NonSerialized] internal Transform _transform;
		[NonSerialized] internal bool _activeSelf = true;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, true) { }
		internal GameObject(string name, bool rect, bool active)
		{
			this.name = name;
			_activeSelf = active;
			_transform = rect ? new RectTransform() : new Transform();
			Attach(_transform);
			EngineLoop.Objects.Add(this);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && !_destroyed && (_transform._parent == null || _transform._parent._gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_destroyed || _activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (value && activeInHierarchy) EngineLoop.Activate(this);
			else if (!value && was) EngineLoop.Deactivate(this);
		}

		internal void Attach(Component c)
		{
			c._gameObject = this;
			_components.Add(c);
			EngineLoop.Register(c);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(_transform is RectTransform)) return _transform = _transform.ToRect();
			if (typeof(Transform).IsAssignableFrom(type)) return null;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb && activeInHierarchy) EngineLoop.Wake(mb);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in _components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			foreach (Component c in _components) if (!c._destroyed && c is T t) r.Add(t);
			return r.ToArray();
		}

		internal Component InChildren(Type type, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform ch in _transform._children)
				if ((c = ch._gameObject.InChildren(type, inactive)) != null) return c;
			return null;
		}
		internal void AllInChildren<T>(List<T> r, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in _components) if (!c._destroyed && c is T t) r.Add(t);
			foreach (Transform ch in _transform._children) ch._gameObject.AllInChildren(r, inactive);
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)InChildren(typeof(T), includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { var r = new List<T>(); AllInChildren(r, includeInactive); return r.ToArray(); }

		internal override void DestroyNow()
		{
			if (_destroyed) return;
			if (activeInHierarchy) { _activeSelf = false; EngineLoop.Deactivate(this); }
			foreach (Transform ch in _transform._children.ToArray()) ch._gameObject.DestroyNow();
			foreach (Component c in _components.ToArray()) c.DestroyNow();
			_transform._parent?._children.Remove(_transform);
			_transform._parent = null;
			_destroyed = true;
			EngineLoop.Dirty = true;
		}
	}

	public partial class Component : Object
	{
		[NonSerialized] internal GameObject _gameObject;
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject._transform;
		public override string name { get => _gameObject.name; set => _gameObject.name = value; }
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);

		internal override void DestroyNow()
		{
			if (_destroyed) return;
			if (this is MonoBehaviour mb)
			{
				if (mb._onEnabled) { mb._onEnabled = false; mb.Send(Msg.OnDisable); }
				EngineLoop.StopCoroutines(mb);
				if (mb._awoken) mb.Send(Msg.OnDestroy);
			}
			if (this is AudioSource a) a.Stop();
			_gameObject._components.Remove(this);
			_destroyed = true;
			EngineLoop.Dirty = true;
		}
	}

	public partial class Behaviour : Component
	{
		[NonSerialized] internal bool _enabled = true;
		public bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb && mb._awoken && !_destroyed && _gameObject.activeInHierarchy)
				{
					if (value && !mb._onEnabled) { mb._onEnabled = true; mb.Send(Msg.OnEnable); }
					else if (!value && mb._onEnabled) { mb._onEnabled = false; mb.Send(Msg.OnDisable); }
				}
				else if (!value && this is AudioSource a) a.Stop();
			}
		}
	}

	/// <summary>
	/// Only these messages are ever looked up and sent. FixedUpdate, OnTriggerExit, OnTriggerStay,
	/// collision messages and the rest never run under this stub, unlike Unity, which calls them.
	/// </summary>
	internal enum Msg { Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnTriggerEnter, OnApplicationPause, Count }

	public partial class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<Type, MethodInfo[]> _cache = new Dictionary<Type, MethodInfo[]>();
		static readonly object[] _noArgs = new object[0];
		[NonSerialized] internal bool _awoken, _started, _onEnabled;
		[NonSerialized] MethodInfo[] _msgs;

		internal MethodInfo[] Msgs
		{
			get
			{
				if (_msgs != null) return _msgs;
				Type type = GetType();
				if (_cache.TryGetValue(type, out _msgs)) return _msgs;
				_msgs = new MethodInfo[(int)Msg.Count];
				for (int i = 0; i < _msgs.Length; i++)
				{
					int argc = i == (int)Msg.OnTriggerEnter || i == (int)Msg.OnApplicationPause ? 1 : 0;
					for (Type t = type; t != null && t != typeof(MonoBehaviour) && _msgs[i] == null; t = t.BaseType)
						foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
							if (m.Name == ((Msg)i).ToString() && m.GetParameters().Length == argc) { _msgs[i] = m; break; }
				}
				return _cache[type] = _msgs;
			}
		}
		internal bool Has(Msg m) => Msgs[(int)m] != null;
		internal void Send(Msg m, object arg = null)
		{
			MethodInfo mi = Msgs[(int)m];
			if (mi == null) return;
			// An exception thrown by a message method passes straight out of Send, and from there
			// out of Step, AddComponent, SetActive or whatever triggered it. Unity instead logs
			// such an exception and goes on with the other scripts and the rest of the frame.
			object r = mi.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arg == null ? _noArgs : new[] { arg }, null);
			if (r is IEnumerator e && m == Msg.Start) StartCoroutine(e);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (_destroyed || !_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			EngineLoop.Coroutines.Add(c);
			EngineLoop.Advance(c);
			return c;
		}
	}

	public partial class YieldInstruction { }

	public sealed partial class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour _owner;
		internal readonly IEnumerator _root;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal float _left;
		internal int _frame;
		internal bool _done;
		internal Coroutine(MonoBehaviour owner, IEnumerator root) { _owner = owner; _root = root; _stack.Push(root); }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed partial class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> _predicate;
		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting => _predicate();
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
}
