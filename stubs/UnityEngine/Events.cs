// Stand-in for UnityEngine.Events: UnityEvent and UnityAction. Listeners that the scene code adds
// play the part of the inspector's persistent calls, and Instantiate points them at the copies.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		protected void Add(Delegate d) { listeners.Add(d); }
		/// <summary>
		/// List.Remove takes out only the first equal delegate, so a listener added twice still
		/// runs once; Unity's RemoveListener drops every runtime call with the same target and
		/// method.
		/// </summary>
		protected void Remove(Delegate d) { listeners.Remove(d); }

		protected void InvokeAll(params object[] args)
		{
			foreach (var d in listeners.ToArray())
			{
				if (d.Target is Object o && !o) continue;
				try { d.DynamicInvoke(args); }
				catch (System.Reflection.TargetInvocationException e) { EngineHost.LogException(e.InnerException); }
			}
		}

		internal UnityEventBase CloneWith(Dictionary<object, object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			foreach (var d in listeners)
			{
				if (d.Target != null && map.TryGetValue(d.Target, out var target))
					copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), target, d.Method));
				else copy.listeners.Add(d);
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { InvokeAll(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(arg0, arg1); }
	}
}
