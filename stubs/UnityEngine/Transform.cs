// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, local and world position,
// rotation and scale, and a RectTransform's anchors, pivot and size inside its parent's rect.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		private Vector3 _localPosition;
		private Quaternion _localRotation = Quaternion.identity;
		private Vector3 _localScale = Vector3.one;

		internal virtual void CopyTo(Transform t)
		{
			t._localPosition = _localPosition;
			t._localRotation = _localRotation;
			t._localScale = _localScale;
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (_parent != null) _parent.children.Remove(this); else EngineHost.roots.Remove(gameObject);
			_parent = p;
			if (p != null) p.children.Add(this); else EngineHost.roots.Add(gameObject);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = p != null ? p.lossyScale : Vector3.one;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool isActive = gameObject.activeInHierarchy;
			if (!wasActive && isActive) EngineHost.Activate(gameObject);
			else if (wasActive && !isActive) EngineHost.Deactivate(gameObject);
		}
		internal void DetachFromParent()
		{
			if (_parent != null) _parent.children.Remove(this); else EngineHost.roots.Remove(gameObject);
			_parent = null;
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		private static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			// Each axis multiplies the ancestors' local scales axis by axis and ignores their
			// rotations, while Unity reads lossyScale from the world matrix, so the two differ
			// under a rotated parent with unequal scales.
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var local = _localRotation * Vector3.Scale(_localScale, p) + _localPosition;
			return _parent == null ? local : _parent.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			var q = Quaternion.Inverse(_localRotation) * (p - _localPosition);
			return new Vector3(Div(q.x, _localScale.x), Div(q.y, _localScale.y), Div(q.z, _localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) _localRotation = _localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
	}

	public class RectTransform : Transform
	{
		private Vector2 _anchorMin = new Vector2(0.5f, 0.5f), _anchorMax = new Vector2(0.5f, 0.5f);
		private Vector2 _pivot = new Vector2(0.5f, 0.5f);
		private Vector2 _sizeDelta = new Vector2(100, 100);

		internal override void CopyTo(Transform t)
		{
			base.CopyTo(t);
			var r = (RectTransform)t;
			r._anchorMin = _anchorMin; r._anchorMax = _anchorMax; r._pivot = _pivot; r._sizeDelta = _sizeDelta;
		}

		private Vector2 ParentSize { get { return parent is RectTransform p ? p.rect.size : Vector2.zero; } }
		private Vector2 ParentPivot { get { return parent is RectTransform p ? p.pivot : new Vector2(0.5f, 0.5f); } }
		private Vector2 AnchorReference
		{
			get
			{
				var size = ParentSize;
				var anchor = _anchorMin + Vector2.Scale(_anchorMax - _anchorMin, _pivot);
				return Vector2.Scale(anchor - ParentPivot, size);
			}
		}
		public Vector2 anchorMin { get { return _anchorMin; } set { var a = anchoredPosition; _anchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return _anchorMax; } set { var a = anchoredPosition; _anchorMax = value; anchoredPosition = a; } }
		public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
		public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
		public Vector2 anchoredPosition
		{
			get { var l = localPosition; return new Vector2(l.x, l.y) - AnchorReference; }
			set { var r = AnchorReference; localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
			set { var d = value - offsetMin; _sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - _pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
			set { var d = value - offsetMax; _sizeDelta += d; anchoredPosition += Vector2.Scale(d, _pivot); }
		}
		public Rect rect
		{
			get
			{
				var size = Vector2.Scale(ParentSize, _anchorMax - _anchorMin) + _sizeDelta;
				return new Rect(-_pivot.x * size.x, -_pivot.y * size.y, size.x, size.y);
			}
		}
	}
}
