// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the script base with coroutines,
// Invoke/InvokeRepeating/CancelInvoke/IsInvoking and the shortcuts to its GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject _gameObject;
		internal bool _awoken;

		internal virtual void Attach(GameObject go) { _gameObject = go; }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
		/// <summary>
		/// An undefined tag simply compares false here. Unity also reports it as an error.
		/// </summary>
		public bool CompareTag(string value) { return _gameObject.tag == value; }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }

		// Called by the engine when the component starts or stops running (its object active, itself enabled).
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
	}

	public class Behaviour : Component
	{
		private bool _enabled = true;

		internal void SetEnabledSilently(bool value) { _enabled = value; }

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (gameObject != null && _awoken) EngineHost.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingOn;
		internal MonoBehaviour owner;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<EngineHost.Invocation> invokes = new List<EngineHost.Invocation>();
		internal bool _started;


		internal override void EngineEnable() { EngineHost.Call(this, "OnEnable", null, false); }
		internal override void EngineDisable() { EngineHost.Call(this, "OnDisable", null, false); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			coroutines.Add(co);
			EngineHost.Step(co);
			return co;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			// A name with no matching method ends in a NullReferenceException here, where Unity
			// logs that the coroutine couldn't be started.
			var m = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			coroutines.Remove(routine);
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var co in coroutines.ToArray()) if (co.stack.Contains(routine)) StopCoroutine(co);
		}
		public void StopAllCoroutines()
		{
			foreach (var co in coroutines) co.done = true;
			coroutines.Clear();
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invokes.Add(new EngineHost.Invocation { method = methodName, due = Time.time + time, repeat = repeatRate });
		}
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking() { return invokes.Count > 0; }
		public bool IsInvoking(string methodName) { return invokes.Exists(i => i.method == methodName); }

	}
}
