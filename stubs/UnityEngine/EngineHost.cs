// The stand-in engine's own runtime: the frame loop that Unity's player runs (Awake, OnEnable,
// Start, Update, Invoke, coroutines, LateUpdate, OnGUI, Destroy, scene loads), and the few
// host-side calls that the start program makes. Nothing in src calls this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Invocation { public string method; public float due; public float repeat; }
		private class Timer { public Component owner; public float due; public Action action; }

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static int SuspendMessages;
		private static readonly HashSet<Component> _running = new HashSet<Component>();
		private static readonly List<(Object obj, float due)> _toDestroy = new List<(Object, float)>();
		private static readonly List<Timer> _timers = new List<Timer>();
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		private static readonly Dictionary<string, Action> _sceneBuilders = new Dictionary<string, Action>();

		/// <summary>Errors and exceptions the scripts logged, in order.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Called once a frame after the scripts' Update: the tween engines run here.</summary>
		public static event Action OnFrame;
		/// <summary>Seconds of game time each frame advances.</summary>
		public static float FrameTime = 1f / 60f;

		// ---- host-side calls ----

		/// <summary>Registers the code that builds a scene; SceneManager calls it by the scene's name.</summary>
		public static void RegisterScene(string sceneName, Action build) { _sceneBuilders[sceneName] = build; }


		/// <summary>Takes a built object out of the scene: it becomes a prefab that only Instantiate copies run.</summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			var go = obj as GameObject ?? (obj as Component).gameObject;
			go.transform.root.gameObject._asset = true;
			return obj;
		}

		/// <summary>Loads the first scene, as the player does at launch.</summary>
		public static void Boot(string sceneName)
		{
			SceneManagement.SceneManager.pending = sceneName;
			LoadPendingScene();
		}

		/// <summary>Runs game frames for this many seconds of game time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Clears every object, timer and setting, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			Quit();
			foreach (var go in roots.ToArray()) if (!go._destroyed) DestroyNow(go);
			roots.Clear(); _running.Clear(); _toDestroy.Clear(); _timers.Clear();
			Errors.Clear();
			SceneManagement.SceneManager.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>Sends OnApplicationQuit to every script, as the player does when the app closes, and saves PlayerPrefs.</summary>
		public static void Quit()
		{
			SendToRunning("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		/// <summary>The app leaves for the background (true) or comes back (false), as a phone tells every script:
		/// OnApplicationPause(true) then OnApplicationFocus(false), or OnApplicationFocus(true) then OnApplicationPause(false).</summary>
		public static void SetPaused(bool paused)
		{
			if (paused) { SendToRunning("OnApplicationPause", true); SendToRunning("OnApplicationFocus", false); }
			else { SendToRunning("OnApplicationFocus", true); SendToRunning("OnApplicationPause", false); }
		}

		private static void SendToRunning(string message, object arg)
		{
			foreach (var c in AllComponents(false))
				if (c is MonoBehaviour mb && _running.Contains(mb)) Call(mb, message, arg, false);
		}

		/// <summary>Screen size and device orientation, as a device would report them.</summary>
		public static void SetScreen(int width, int height, DeviceOrientation orientation)
		{
			Screen.width = width; Screen.height = height;
			Input.deviceOrientation = orientation;
			// A screen-space canvas follows the screen's size.
			foreach (var go in roots)
				if (go.GetComponent<Canvas>() != null && go.transform is RectTransform rt)
				{
					rt.sizeDelta = new Vector2(width, height);
					rt.position = new Vector3(width / 2f, height / 2f, 0);
				}
		}

		public static void SetMouse(Vector3 screenPoint, bool pressed) { Input.SetMouse(screenPoint, pressed); }
		public static void PressKey(KeyCode key) { Input.PressKey(key); }
		/// <summary>Clicks the IMGUI button with this text the next time it is drawn.</summary>
		public static void ClickGUI(string text) { GUI.clickText = text; }

		/// <summary>A tap on a UI Button or Toggle, as the EventSystem gives it; false if the object has neither or can't take it.</summary>
		public static bool PressUI(GameObject go)
		{
			var button = go.GetComponent<UI.Button>();
			if (button != null) return button.Press();
			var toggle = go.GetComponent<UI.Toggle>();
			return toggle != null && toggle.Press();
		}


		/// <summary>All live objects of the running scenes (DontDestroyOnLoad ones too), for the host's show.</summary>
		public static IEnumerable<GameObject> RootObjects()
		{
			foreach (var go in roots.ToArray()) if (!go._asset && !go._destroyed) yield return go;
		}

		/// <summary>The topmost object with a collider under a screen point, as Unity's mouse events pick it.</summary>
		public static GameObject PickCollider(Vector3 screenPoint)
		{
			var cam = Camera.main;
			if (cam == null) return null;
			Vector2 world = cam.ScreenToWorldPoint(screenPoint);
			GameObject best = null;
			float bestZ = float.MaxValue;
			foreach (var c in AllComponents(false))
			{
				if (c is Collider2D col && col.enabled && col.OverlapPoint(world))
				{
					float z = c.transform.position.z;
					if (best == null || z < bestZ) { best = c.gameObject; bestZ = z; }
				}
			}
			return best;
		}

		// ---- the frame ----

		private static GameObject _mouseTarget;

		public static void Frame()
		{
			Time.Advance(FrameTime);
			RunStarts();
			MouseEvents();
			ForEachRunning("Update");
			RunInvokes();
			RunCoroutines();
			RunTimers();
			try { OnFrame?.Invoke(); } catch (Exception e) { LogException(e); }
			ForEachRunning("LateUpdate");
			GUI.drawn.Clear();
			ForEachRunning("OnGUI");
			RunDestroys();
			SceneManagement.SceneManager.UpdateLoads();
			LoadPendingScene();
			PlayerPrefs.Flush();
			Input.EndFrame();
		}

		private static void RunStarts()
		{
			foreach (var c in RunningSnapshot())
			{
				if (c is MonoBehaviour mb && !mb._started && _running.Contains(mb))
				{
					mb._started = true;
					Call(mb, "Start", null, true);
				}
			}
		}

		private static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				_mouseTarget = PickCollider(Input.mousePosition);
				_mouseTarget?.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetMouseButtonUp(0) && _mouseTarget != null)
			{
				var target = _mouseTarget;
				_mouseTarget = null;
				target.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
				if (PickCollider(Input.mousePosition) == target)
					target.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		private static List<Component> RunningSnapshot()
		{
			var list = new List<Component>();
			foreach (var c in AllComponents(false)) if (_running.Contains(c)) list.Add(c);
			return list;
		}

		private static void ForEachRunning(string message)
		{
			foreach (var c in RunningSnapshot())
				if (c is MonoBehaviour mb && mb._started && _running.Contains(mb)) Call(mb, message, null, false);
		}

		private static void RunInvokes()
		{
			foreach (var c in AllComponents(true))
			{
				if (!(c is MonoBehaviour mb) || mb.invokes.Count == 0) continue;
				foreach (var inv in mb.invokes.ToArray())
				{
					if (inv.due > Time.time || mb._destroyed || !mb.invokes.Contains(inv)) continue;
					if (inv.repeat > 0) inv.due += inv.repeat; else mb.invokes.Remove(inv);
					Call(mb, inv.method, null, false);
				}
			}
		}

		private static void RunCoroutines()
		{
			foreach (var c in AllComponents(true))
			{
				if (!(c is MonoBehaviour mb) || mb.coroutines.Count == 0) continue;
				foreach (var co in mb.coroutines.ToArray())
					if (!co.done && Ready(co.waitingOn)) Step(co);
			}
		}

		private static bool Ready(object wait)
		{
			switch (wait)
			{
				case null: return true;
				case NextFrame f: return Time.frameCount > f.frame;
				case WaitForSeconds w: return Time.time >= w.due;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case Coroutine co: return co.done;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		private class NextFrame { public int frame; }

		internal static void Step(Coroutine co)
		{
			while (!co.done && co.stack.Count > 0)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested && !(current is CustomYieldInstruction)) { co.stack.Push(nested); continue; }
				if (current is WaitForSeconds w) w.due = Time.time + w.seconds;
				co.waitingOn = current ?? new NextFrame { frame = Time.frameCount };
				return;
			}
			co.done = true;
			co.owner.coroutines.Remove(co);
		}

		internal static void Schedule(Component owner, float delay, Action action)
		{
			_timers.Add(new Timer { owner = owner, due = Time.time + delay, action = action });
		}
		internal static void CancelTimers(Component owner) { _timers.RemoveAll(t => t.owner == owner); }

		private static void RunTimers()
		{
			foreach (var t in _timers.ToArray())
			{
				if (t.due > Time.time) continue;
				_timers.Remove(t);
				if (t.owner == null || !t.owner.gameObject.activeInHierarchy) continue;
				try { t.action(); } catch (Exception e) { LogException(e); }
			}
		}

		// ---- activation and messages ----

		internal static void Activate(GameObject go)
		{
			if (SuspendMessages > 0 || !go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) ActivateComponent(c);
			foreach (Transform child in go.transform) Activate(child.gameObject);
		}

		internal static void ActivateComponent(Component c)
		{
			if (SuspendMessages > 0 || c._destroyed || _running.Contains(c) || !c.gameObject.activeInHierarchy) return;
			if (!c._awoken)
			{
				c._awoken = true;
				if (c is MonoBehaviour mb) Call(mb, "Awake", null, false);
				if (c._destroyed || !c.gameObject.activeInHierarchy) return;
			}
			if (c is Behaviour b && !b.enabled) return;
			_running.Add(c);
			c.EngineEnable();
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.ToArray()) DeactivateComponent(c);
			foreach (Transform child in go.transform) Deactivate(child.gameObject);
		}

		internal static void DeactivateComponent(Component c)
		{
			if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			if (!_running.Remove(c)) return;
			c.EngineDisable();
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (value) ActivateComponent(b);
			else if (_running.Remove(b)) b.EngineDisable();
		}

		internal static IEnumerable<Component> AllComponents(bool includeInactive)
		{
			var list = new List<Component>();
			foreach (var root in roots.ToArray())
				if (!root._asset && !root._destroyed) CollectComponents(root, list, includeInactive);
			return list;
		}

		private static void CollectComponents(GameObject go, List<Component> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeSelf) return;
			list.AddRange(go.components);
			foreach (var child in go.transform.children.ToArray()) CollectComponents(child.gameObject, list, includeInactive);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (_methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
			{
				foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod) { m = candidate; break; }
			}
			return _methods[(type, name)] = m;
		}

		/// <summary>Calls a script's method by name as Unity's messages do; true when it had one.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool startIfCoroutine)
		{
			var m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				var result = m.Invoke(mb, args);
				if (startIfCoroutine && result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e.ToString());
			Console.Error.WriteLine("Exception: " + e);
		}

		// ---- destruction and scenes ----

		internal static void ScheduleDestroy(Object obj, float delay) { _toDestroy.Add((obj, Time.time + delay)); }

		private static void RunDestroys()
		{
			foreach (var entry in _toDestroy.ToArray())
			{
				if (entry.due > Time.time) continue;
				_toDestroy.Remove(entry);
				if (entry.obj) DestroyNow(entry.obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				go.transform.DetachFromParent();
			}
			else if (obj is Component c)
			{
				DeactivateComponent(c);
				if (c is MonoBehaviour mb && c._awoken) Call(mb, "OnDestroy", null, false);
				c.gameObject.components.Remove(c);
				c._destroyed = true;
			}
			else obj._destroyed = true;
		}

		private static void DestroyTree(GameObject go)
		{
			foreach (var c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (c._awoken) Call(mb, "OnDestroy", null, false);
				}
				CancelTimers(c);
			}
			foreach (Transform child in go.transform) DestroyTree(child.gameObject);
			foreach (var c in go.components) c._destroyed = true;
			go._destroyed = true;
		}

		internal static void LoadPendingScene()
		{
			var name = SceneManagement.SceneManager.pending;
			if (name == null) return;
			SceneManagement.SceneManager.pending = null;
			if (!_sceneBuilders.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (var go in roots.ToArray())
				if (!go._dontDestroy && !go._asset && !go._destroyed) DestroyNow(go);
			var previous = SceneManagement.SceneManager.GetActiveScene();
			SuspendMessages++;
			try { build(); }
			finally { SuspendMessages--; }
			SceneManagement.SceneManager.SetActive(name, previous);
			foreach (var go in roots.ToArray()) if (!go._asset) Activate(go);
		}
	}
}
