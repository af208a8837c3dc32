// Stand-in for the game engine (UnityEngine): Transform and RectTransform with parent/child composition.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{

	public partial class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _lp;
		Quaternion _lr = Quaternion.identity;
		Vector3 _ls = Vector3.one;

		public Vector3 localPosition { get => _lp; set => _lp = value; }
		public Quaternion localRotation { get => _lr; set => _lr = value.normalized; }
		public Vector3 localScale { get => _ls; set => _ls = value; }
		public Vector3 localEulerAngles { get => _lr.eulerAngles; set => _lr = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => _parent == null ? _lp : _parent.TransformPoint(_lp);
			set => _lp = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? _lr : _parent.rotation * _lr;
			set => _lr = (_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value).normalized;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		/// <summary>
		/// Multiplies the scales axis by axis and ignores rotations, so under rotated,
		/// non-uniformly scaled parents it differs from Unity's lossyScale.
		/// </summary>
		public Vector3 lossyScale => _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) { Vector3 v = _lp + _lr * Vector3.Scale(_ls, p); return _parent == null ? v : _parent.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(_lr) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - _lp);
			return new Vector3(Div(v.x, _ls.x), Div(v.y, _ls.y), Div(v.z, _ls.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 euler)
		{
			localRotation = _lr * Quaternion.Euler(euler);
		}

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			for (Transform t = p; t != null; t = t._parent) if (t == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			GameObject go = _gameObject;
			bool was = go.activeInHierarchy;
			if (was && p != null && !p._gameObject.activeInHierarchy) { go._activeSelf = false; EngineLoop.Deactivate(go); go._activeSelf = true; }
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			if (!was && go.activeInHierarchy) EngineLoop.Activate(go);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t._children) if (c.name == part) { next = c; break; }
				if ((t = next) == null) return null;
			}
			return t;
		}

		/// <summary>
		/// Swaps this Transform for a new RectTransform in its parent's child list and its object's
		/// component list, moves the children across, and marks the old one destroyed.
		/// </summary>
		internal RectTransform ToRect()
		{
			var r = new RectTransform { _lp = _lp, _lr = _lr, _ls = _ls, _parent = _parent };
			if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = r;
			r._children.AddRange(_children);
			foreach (Transform c in _children) c._parent = r;
			GameObject go = _gameObject;
			go._components[go._components.IndexOf(this)] = r;
			r._gameObject = go;
			_destroyed = true;
			return r;
		}
	}

	public sealed partial class RectTransform : Transform
	{
		Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Simply the local position, ignoring anchors and pivot. In Unity it is measured from the
		/// anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 anchorMin { get => _anchorMin; set => _anchorMin = value; }
		public Vector2 anchorMax { get => _anchorMax; set => _anchorMax = value; }
	}
}
