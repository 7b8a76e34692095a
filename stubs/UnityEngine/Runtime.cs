// Stand-in for Unity's player services: simulated Time, Screen, Input (set by the start program),
// Application, Debug, and the yield instructions that coroutines wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps simulated player state that the host steps. Time.Advance adds one frame's delta,
	/// scaled by timeScale into deltaTime and time. Input.SetMouse turns press changes into
	/// one-frame down and up flags that EndFrame clears, and Debug.LogError also records each
	/// message in EngineHost.Errors.
	/// </summary>
	public static class Time
	{
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { time = unscaledTime = deltaTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1f; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		/// <summary>
		/// Setting a value has no effect here, unlike Unity, and the getter reports only
		/// LandscapeLeft or Portrait, judged from the width and height.
		/// </summary>
		public static ScreenOrientation orientation
		{
			get { return width > height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait; }
			set { }
		}
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

	public static class Input
	{
		private static bool _button, _down, _up;
		private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.Portrait;

		public static bool GetMouseButton(int button) { return button == 0 && _button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
		public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }

		internal static void SetMouse(Vector3 position, bool pressed)
		{
			mousePosition = position;
			if (pressed && !_button) _down = true;
			if (!pressed && _button) _up = true;
			_button = pressed;
		}
		internal static void PressKey(KeyCode key) { _keysDown.Add(key); }
		internal static void EndFrame() { _down = _up = false; _keysDown.Clear(); }
		internal static void Reset() { _button = false; EndFrame(); mousePosition = Vector3.zero; }
	}


	public static class Application
	{
		/// <summary>The URLs the game asked the device to open, latest last.</summary>
		public static readonly List<string> openedURLs = new List<string>();

		public static string version { get; internal set; } = "1.0";
		public static int targetFrameRate { get; set; } = -1;
		public static string productName { get { return "Game"; } }
		public static string identifier { get { return "com.game"; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Unlike Unity, the URL is only recorded and logged, never opened.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Console.Error.WriteLine("OpenURL: " + url); }
		public static void Quit() { EngineHost.Quit(); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { EngineHost.Errors.Add("" + message); Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { EngineHost.LogException(e); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal float due;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;
		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return !_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;
		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }
		public override bool keepWaiting { get { return _predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
