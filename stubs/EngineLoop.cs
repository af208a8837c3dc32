// Stand-in for the game engine (UnityEngine): the frame loop and its test/host hooks, Time, Input and Instantiate's cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class EngineLoop
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<BoxCollider> Colliders = new List<BoxCollider>();
		internal static readonly List<AudioSource> Audio = new List<AudioSource>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<Object> Pending = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> _later = new List<KeyValuePair<Object, double>>();
		static HashSet<long> _contacts = new HashSet<long>();
		internal static bool InFrame, Dirty;

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Floor(seconds * 60.0 + 1e-6); i > 0; i--) Step();
		}

		public static void Step()
		{
			InFrame = true;
			try
			{
				Time.Advance();
				Input.BeginFrame();
				MonoBehaviour[] list = Behaviours.ToArray();
				foreach (MonoBehaviour b in list)
					if (!b._started && Live(b)) { b._started = true; b.Send(Msg.Start); }
				foreach (MonoBehaviour b in list)
					if (b._started && b.Has(Msg.Update) && Live(b)) b.Send(Msg.Update);
				DG.Tweening.TweenManager.Update(Time.deltaTime);
				foreach (Coroutine c in Coroutines.ToArray())
					if (!c._done) Tick(c);
				foreach (MonoBehaviour b in list)
					if (b._started && b.Has(Msg.LateUpdate) && Live(b)) b.Send(Msg.LateUpdate);
				foreach (AudioSource a in Audio.ToArray()) a.Tick(Time.deltaTime);
				// Trigger contacts are checked once per step, after every Update, coroutine and
				// LateUpdate of that step. Unity instead runs trigger messages in its physics step
				// ahead of Update.
				Triggers();
				for (int i = 0; i < _later.Count; i++)
					if (_later[i].Value <= Time.timeAsDouble + 1e-6) { Pending.Add(_later[i].Key); _later.RemoveAt(i--); }
				for (int i = 0; i < Pending.Count; i++) Pending[i].DestroyNow();
				Pending.Clear();
			}
			finally
			{
				InFrame = false;
				Coroutines.RemoveAll(c => c._done);
				if (Dirty)
				{
					Dirty = false;
					Objects.RemoveAll(o => o._destroyed);
					Behaviours.RemoveAll(o => o._destroyed);
					Colliders.RemoveAll(o => o._destroyed);
					Audio.RemoveAll(o => o._destroyed);
				}
			}
		}

		public static void Clear()
		{
			DG.Tweening.TweenManager.Clear();
			foreach (GameObject go in Objects)
			{
				// Objects are only flagged destroyed here, so no OnDisable or OnDestroy is sent.
				// Unity sends both when it unloads a scene.
				go._destroyed = true;
				foreach (Component c in go._components) c._destroyed = true;
			}
			Objects.Clear(); Behaviours.Clear(); Colliders.Clear(); Audio.Clear(); Coroutines.Clear();
			Pending.Clear(); _later.Clear(); _contacts.Clear();
			InFrame = Dirty = false;
			Time.Reset();
			Input.Reset();
			Random.InitState(0);
			Resources.Reset();
			PlayerPrefs.Reset();
			AudioListener.volume = 1;
		}

		public static void SendApplicationPause(bool pause)
		{
			foreach (MonoBehaviour b in Behaviours.ToArray())
				if (b.Has(Msg.OnApplicationPause) && Live(b)) b.Send(Msg.OnApplicationPause, pause);
		}

		static bool Live(MonoBehaviour b) => !b._destroyed && b._enabled && b._gameObject.activeInHierarchy;
		static bool Alive(Coroutine c) => !c._owner._destroyed && c._owner._gameObject.activeInHierarchy;

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) Behaviours.Add(mb);
			else if (c is BoxCollider b) Colliders.Add(b);
			else if (c is AudioSource a) Audio.Add(a);
		}

		internal static void DestroyLater(Object o, float t) => _later.Add(new KeyValuePair<Object, double>(o, Time.timeAsDouble + t));

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb._awoken) { mb._awoken = true; mb.Send(Msg.Awake); }
			if (mb._enabled && !mb._onEnabled && !mb._destroyed && mb._gameObject.activeInHierarchy) { mb._onEnabled = true; mb.Send(Msg.OnEnable); }
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c._destroyed) continue;
				if (c is MonoBehaviour mb) Wake(mb);
				else if (c is AudioSource a && a.playOnAwake && a.enabled && a.clip != null) a.Play();
			}
			foreach (Transform t in go._transform._children.ToArray())
				if (t._gameObject._activeSelf && t._parent == go._transform) Activate(t._gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go._components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					if (mb._onEnabled) { mb._onEnabled = false; mb.Send(Msg.OnDisable); }
					StopCoroutines(mb);
				}
				else if (c is AudioSource a) a.Stop();
			}
			foreach (Transform t in go._transform._children.ToArray())
				if (t._gameObject._activeSelf) Deactivate(t._gameObject);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in Coroutines) if (c._owner == mb) c._done = true;
		}

		static void Tick(Coroutine c)
		{
			if (!Alive(c)) { c._done = true; return; }
			if (c._frame >= Time.frameCount) return;
			switch (c._wait)
			{
				case WaitForSeconds _: if ((c._left -= Time.deltaTime) > 1e-5f) return; break;
				case CustomYieldInstruction y: if (y.keepWaiting) return; break;
				case Coroutine o: if (!o._done) return; break;
			}
			Advance(c);
		}

		internal static void Advance(Coroutine c)
		{
			try
			{
				while (!c._done)
				{
					if (c._stack.Count == 0) { c._done = true; return; }
					IEnumerator top = c._stack.Peek();
					if (!top.MoveNext()) { c._stack.Pop(); continue; }
					object y = top.Current;
					if (y is CustomYieldInstruction || !(y is IEnumerator e))
					{
						c._wait = y;
						c._frame = Time.frameCount;
						if (y is WaitForSeconds w) c._left = w._seconds;
						return;
					}
					c._stack.Push(e);
				}
			}
			catch
			{
				c._done = true;
				// Rethrowing lets the coroutine's exception escape into Step or StartCoroutine,
				// unlike Unity, which logs it, ends that coroutine and carries on.
				throw;
			}
		}

		/// <summary>
		/// Only BoxColliders take part, tested as axis-aligned bounds, and only the enter message
		/// is produced. Unity also needs a trigger collider and a Rigidbody on one side, and sends
		/// OnTriggerStay and OnTriggerExit as well; this stub checks neither isTrigger nor any
		/// Rigidbody.
		/// </summary>
		static void Triggers()
		{
			var boxes = new List<KeyValuePair<BoxCollider, Bounds>>();
			foreach (BoxCollider c in Colliders)
				if (!c._destroyed && c.enabled && c._gameObject.activeInHierarchy) boxes.Add(new KeyValuePair<BoxCollider, Bounds>(c, c.bounds));
			boxes.Sort((a, b) => a.Value.min.x.CompareTo(b.Value.min.x));
			var now = new HashSet<long>();
			var begun = new List<KeyValuePair<BoxCollider, BoxCollider>>();
			for (int i = 0; i < boxes.Count; i++)
			{
				Bounds bi = boxes[i].Value;
				for (int j = i + 1; j < boxes.Count && boxes[j].Value.min.x <= bi.max.x; j++)
				{
					BoxCollider a = boxes[i].Key, b = boxes[j].Key;
					if (a._gameObject == b._gameObject || !bi.Intersects(boxes[j].Value)) continue;
					int ia = a.GetInstanceID(), ib = b.GetInstanceID();
					long key = ((long)Math.Min(ia, ib) << 32) | (uint)Math.Max(ia, ib);
					now.Add(key);
					if (!_contacts.Contains(key)) begun.Add(new KeyValuePair<BoxCollider, BoxCollider>(a, b));
				}
			}
			_contacts = now;
			foreach (var p in begun)
			{
				if (p.Key._destroyed || p.Value._destroyed) continue;
				Notify(p.Key, p.Value);
				if (!p.Key._destroyed && !p.Value._destroyed) Notify(p.Value, p.Key);
			}
		}

		// As in the engine, trigger messages reach disabled behaviours too.
		static void Notify(Collider self, Collider other)
		{
			GameObject go = self._gameObject;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				if (mb.Has(Msg.OnTriggerEnter) && !mb._destroyed && go.activeInHierarchy) mb.Send(Msg.OnTriggerEnter, other);
		}
	}

	public static partial class Time
	{
		static double _time;
		static int _frame;
		/// <summary>
		/// The step is fixed at one sixtieth of a second, whatever the real time taken. Unity's
		/// deltaTime follows the actual frame time and time scale.
		/// </summary>
		public static float deltaTime => 1f / 60f;
		internal static double timeAsDouble => _time;
		public static int frameCount => _frame;
		internal static void Advance() { _frame++; _time += 1.0 / 60; }
		internal static void Reset() { _frame = 0; _time = 0; }
	}

	public static partial class Input
	{
		static readonly Queue<KeyValuePair<bool, Vector3>> _queue = new Queue<KeyValuePair<bool, Vector3>>();
		static bool _held, _down, _up;
		static Vector3 _pos;

		public static void SetFinger(bool isDown, Vector3 screenPos) => _queue.Enqueue(new KeyValuePair<bool, Vector3>(isDown, screenPos));

		internal static void BeginFrame()
		{
			_down = _up = false;
			while (_queue.Count > 0)
			{
				var e = _queue.Peek();
				if (e.Key != _held)
				{
					if (_down || _up) break;
					_held = e.Key;
					_down = _held;
					_up = !_held;
				}
				_pos = e.Value;
				_queue.Dequeue();
			}
		}
		internal static void Reset() { _queue.Clear(); _held = _down = _up = false; _pos = Vector3.zero; }

		public static Vector3 mousePosition => _pos;
		/// <summary>
		/// Only button 0 is tracked, so any other button reads false here. In Unity, 1 and 2 report
		/// the secondary and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && _held;
		public static bool GetMouseButtonDown(int button) => button == 0 && _down;
	}

	internal static class Cloner
	{
		static readonly Assembly Engine = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?._gameObject;
			if (src == null)
			{
				Object a = original is Material m ? new Material(m) : original.ShallowClone();
				a.name = original.name + "(Clone)";
				return a;
			}
			var map = new Dictionary<Object, Object>();
			GameObject root = Build(src, map, null);
			root.name = src.name + "(Clone)";
			foreach (var p in map)
				if (p.Key is Component c) CopyFields(c, (Component)p.Value, map);
			Transform rt = root._transform;
			if (parent != null) rt.SetParent(parent, false);
			if (pos != null) { rt.position = pos.Value; rt.rotation = rot.Value; }
			else if (parent == null || worldSpace) { rt.position = src._transform.position; rt.rotation = src._transform.rotation; }
			if (src._activeSelf) root.SetActive(true);
			return original is GameObject ? root : map[original];
		}

		static GameObject Build(GameObject src, Dictionary<Object, Object> map, Transform parent)
		{
			var go = new GameObject(src.name, src._transform is RectTransform, false) { tag = src.tag, layer = src.layer };
			map[src] = go;
			map[src._transform] = go._transform;
			if (parent != null) { go._transform._parent = parent; parent._children.Add(go._transform); }
			foreach (Component c in src._components)
				if (!(c is Transform) && !c._destroyed)
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					go.Attach(n);
					map[c] = n;
				}
			foreach (Transform ch in src._transform._children)
				Build(ch._gameObject, map, go._transform)._activeSelf = ch._gameObject._activeSelf;
			return go;
		}

		static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
		{
			if (s is Behaviour sb) ((Behaviour)d)._enabled = sb._enabled;
			for (Type t = s.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				CopyDeclared(t, s, d, map, 0);
		}

		static void CopyDeclared(Type t, object s, object d, Dictionary<Object, Object> map, int depth)
		{
			bool engine = t.Assembly == Engine && (t.Namespace ?? "").StartsWith("UnityEngine");
			foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (f.IsNotSerialized || f.IsInitOnly || !engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				if (TryCopy(f.GetValue(s), f.FieldType, map, depth, out object v)) f.SetValue(d, v);
			}
		}

		static bool UserSerializable(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
			&& t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

		static bool TryCopy(object v, Type declared, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (v == null)
				return typeof(Object).IsAssignableFrom(declared) || declared == typeof(string) || declared.IsArray || UserSerializable(declared)
					|| declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>);
			Type t = v.GetType();
			if (v is Object o) { if (map.TryGetValue(o, out Object m)) r = m; return true; }
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && t.Assembly == Engine) return true;
			if (v is Array a && t.GetArrayRank() == 1)
			{
				Type et = t.GetElementType();
				Array n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					if (!TryCopy(a.GetValue(i), et, map, depth, out object e)) return false;
					n.SetValue(e, i);
				}
				r = n;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				var n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v)
				{
					if (!TryCopy(x, et, map, depth, out object e)) return false;
					n.Add(e);
				}
				r = n;
				return true;
			}
			if (depth < 7 && UserSerializable(t) && (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null))
			{
				object n = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
				for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) CopyDeclared(b, v, n, map, depth + 1);
				r = n;
				return true;
			}
			return false;
		}
	}
}
