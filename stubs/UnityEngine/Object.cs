// Stand-in for UnityEngine.Object: the base of everything the engine owns, with Unity's
// destroyed-is-null rule, Instantiate (a deep copy of a hierarchy whose references inside it point
// at the copies), Destroy after the frame and DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Models Unity's Object identity: an object marked _destroyed compares equal to null and
	/// converts to false, and Destroy only hands the object to EngineHost.ScheduleDestroy.
	/// Instantiate goes through Clone. For GameObjects and components, Clone copies the whole tree
	/// with CloneTree while EngineHost.SuspendMessages is raised. It then fills each copied
	/// component through CopyFields, with references remapped into the copy, and only after that
	/// activates the clone.
	/// </summary>
	public class Object
	{
		private static int _nextId;
		private readonly int _id = ++_nextId;
		internal bool _destroyed;
		private string _name = "";

		public virtual string name { get { return _name; } set { _name = value ?? ""; } }


		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && _destroyed); }
		public override int GetHashCode() { return _id; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) EngineHost.ScheduleDestroy(obj, t); }

		/// <summary>
		/// This stub marks the root of whatever hierarchy it is given, whereas Unity's
		/// DontDestroyOnLoad only works for root GameObjects or components on them.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var c in EngineHost.AllComponents(false)) if (c is T t) return t;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var c in EngineHost.AllComponents(false)) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, (position, rotation)); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, (position, rotation)); }
		public static Object Instantiate(Object original) { return Clone(original, null, false, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, (position, rotation)); }

		private static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? place)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>();
			EngineHost.SuspendMessages++;
			GameObject clone;
			try
			{
				clone = CloneTree(source, map);
				foreach (var pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
				clone.name = source.name + "(Clone)";
				if (parent != null) clone.transform.SetParent(parent, worldStays);
				if (place.HasValue)
				{
					clone.transform.position = place.Value.Item1;
					clone.transform.rotation = place.Value.Item2;
				}
			}
			finally { EngineHost.SuspendMessages--; }
			EngineHost.Activate(clone);
			return original is GameObject ? clone : (Object)map[original];
		}

		private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, source.transform.GetType(), true);
			go.SetActiveSilently(source.activeSelf);
			go.tag = source.tag;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			source.transform.CopyTo(go.transform);
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var copy = go.AddComponentSilently(c.GetType());
				if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
				map[c] = copy;
			}
			foreach (Transform child in source.transform)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		// Copies what Unity serializes (public fields and [SerializeField] ones), pointing references
		// inside the copied hierarchy at their copies.
		internal static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (var type = from.GetType(); type != null && !EngineBase(type); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (f.IsInitOnly && !IsStubState(f))) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !IsStubState(f)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		private static bool EngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
		}

		// The stand-in's own components keep their private state across a copy too (text, sprite...).
		private static bool IsStubState(FieldInfo f)
		{
			var ns = f.DeclaringType.Namespace ?? "";
			return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro") || ns.StartsWith("Spine") || ns.StartsWith("I2") || ns.StartsWith("EZObjectPools");
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
			if (value is Events.UnityEventBase ev) return ev.CloneWith(map);
			if (value is Array array)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (type.IsSerializable && !(value is IEnumerable) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				var copy = Activator.CreateInstance(type);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}
	}

}
