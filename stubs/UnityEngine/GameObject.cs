// Stand-in for UnityEngine.GameObject: components, activation with Unity's messages, Find and
// SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _dontDestroy;
		internal bool _asset;
		private bool _activeSelf = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), true) { }
		public GameObject(string name, params Type[] components)
			: this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform), true)
		{
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}
		internal GameObject(string name, Type transformType, bool withTransform)
		{
			this.name = name;
			var t = (Transform)Activator.CreateInstance(transformType, true);
			t.Attach(this);
			components.Add(t);
			EngineHost.roots.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (!t.gameObject._activeSelf || t.gameObject._destroyed) return false;
				return !transform.root.gameObject._asset;
			}
		}

		internal void SetActiveSilently(bool value) { _activeSelf = value; }

		public void SetActive(bool value)
		{
			if (value == _activeSelf) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) EngineHost.Activate(this);
			else if (was && !now) EngineHost.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			var c = AddComponentSilently(type);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			if (activeInHierarchy) EngineHost.ActivateComponent(c);
			return c;
		}
		internal Component AddComponentSilently(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			if (c is MonoBehaviour) InitSerializedFields(c);
			components.Add(c);
			return c;
		}

		// Unity's serializer never leaves a serialized string, array, list, event or serializable class null.
		private static void InitSerializedFields(object target)
		{
			for (var type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					var t = f.FieldType;
					object value = null;
					if (t == typeof(string)) value = "";
					else if (t.IsArray && t.GetArrayRank() == 1) value = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
					else if (typeof(Events.UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) value = Activator.CreateInstance(t);
					else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
						&& t.GetConstructor(Type.EmptyTypes) != null && !typeof(System.Collections.IDictionary).IsAssignableFrom(t)) value = Activator.CreateInstance(t);
					if (value != null) f.SetValue(target, value);
				}
			}
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (!c._destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (var c in components) if (!c._destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components) if (!c._destroyed && c is T t) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		private static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components) if (!c._destroyed && c is T t) list.Add(t);
			foreach (Transform child in go.transform) Collect(child.gameObject, list, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public bool CompareTag(string value) { return tag == value; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb._destroyed) received |= EngineHost.Call(mb, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		/// <summary>
		/// The options argument is ignored: every level sends with DontRequireReceiver, so no error
		/// is logged when nothing in the hierarchy takes the message, whereas Unity logs one under
		/// RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform) child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			bool path = name.Contains("/");
			foreach (var root in EngineHost.roots.ToArray())
			{
				if (root._asset || root._destroyed) continue;
				var found = path ? FindPath(root, name.TrimStart('/')) : FindNamed(root, name);
				if (found != null) return found;
			}
			return null;
		}
		private static GameObject FindNamed(GameObject go, string name)
		{
			if (!go.activeInHierarchy) return null;
			if (go.name == name) return go;
			foreach (Transform child in go.transform)
			{
				var found = FindNamed(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
		private static GameObject FindPath(GameObject root, string path)
		{
			int slash = path.IndexOf('/');
			if ((slash < 0 ? path : path.Substring(0, slash)) != root.name || !root.activeInHierarchy) return null;
			if (slash < 0) return root;
			var t = root.transform.Find(path.Substring(slash + 1));
			return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
		}
	}
}
