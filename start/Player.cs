// The host side of the game: boots the first scene and carries out the start program's commands
// (wait, tap, drag, key, rotate, pause, resume, show, quit). Tests drive the game through this class too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
	/// <summary>
	/// Commands that act on the game reach it through EngineHost and then run frames, so the game
	/// has reacted before the next command; messages and Show output go to the TextWriter given to
	/// the constructor.
	/// </summary>
	public class Player
	{
		public const string FirstScene = "LoaderScene";
		private readonly TextWriter _out;

		public Player(TextWriter output) { _out = output; }

		/// <summary>Starts the game: a fresh engine, the GAME_SEED and GAME_SCREEN settings, and the loader scene.</summary>
		public void Boot()
		{
			EngineHost.Reset();
			var seed = Environment.GetEnvironmentVariable("GAME_SEED");
			// A set GAME_SEED makes Random's sequence repeat from run to run; a value that is not
			// an integer makes int.Parse throw, and an unset one seeds from the tick count.
			UnityEngine.Random.InitState(seed != null ? int.Parse(seed) : Environment.TickCount);
			// GAME_SCREEN: the device's portrait size, WIDTHxHEIGHT.
			var screen = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "1080x1920").Split('x');
			// "720x1280" splits into width 720 and height 1280; a value without an x makes
			// screen[1] throw IndexOutOfRangeException.
			EngineHost.SetScreen(int.Parse(screen[0]), int.Parse(screen[1]), DeviceOrientation.Portrait);
			Scenes.Register();
			EngineHost.Boot(FirstScene);
			EngineHost.Frame();
		}

		public void Quit() { Application.Quit(); }

		/// <summary>Carries out one command; false on quit.</summary>
		public bool Do(string line)
		{
			var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			switch (words[0])
			{
				case "wait":
					// Seconds parse with the invariant culture so "0.5" reads the same in every
					// locale; a wait with no number throws IndexOutOfRangeException.
					EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "tap":
					// The rest of the line is rejoined with single spaces, so "tap Play   Button"
					// looks for "Play Button".
					Tap(string.Join(" ", words, 1, words.Length - 1));
					break;
				case "drag":
					Drag(words);
					break;
				case "key":
					if (words.Length > 1 && words[1] == "escape") { EngineHost.PressKey(KeyCode.Escape); EngineHost.Frame(); }
					else _out.WriteLine("unknown key: " + (words.Length > 1 ? words[1] : ""));
					break;
				case "rotate":
					Rotate(words.Length > 1 && words[1] == "landscape");
					break;
				case "pause":
				case "resume":
					EngineHost.SetPaused(words[0] == "pause");
					EngineHost.Frame();
					break;
				case "show":
					_out.Write(Show());
					break;
				case "quit":
					return false;
				default:
					_out.WriteLine("unknown command: " + words[0]);
					break;
			}
			return true;
		}

		/// <summary>
		/// A named active object wins over a GUI label of the same name; a label is matched by its
		/// bracketed text with the spaces trimmed, so "[ Back ]" matches "Back", while ClickGUI
		/// gets the untrimmed " Back ".
		/// </summary>
		private void Tap(string name)
		{
			var go = Find(name);
			if (go == null)
			{
				var label = GUI.drawn.Find(d => d.StartsWith("[") && d.EndsWith("]") && d.Substring(1, d.Length - 2).Trim() == name);
				if (label != null) { EngineHost.ClickGUI(label.Substring(1, label.Length - 2)); EngineHost.Frame(); }
				else _out.WriteLine("no such object: " + name);
				return;
			}
			// When PressUI returns true, one frame finishes the tap; otherwise a mouse press and
			// release are simulated at the object's screen point, each on its own frame.
			if (EngineHost.PressUI(go)) { EngineHost.Frame(); return; }
			var point = ScreenPoint(go);
			EngineHost.SetMouse(point, true);
			EngineHost.Frame();
			EngineHost.SetMouse(point, false);
			EngineHost.Frame();
		}

		/// <summary>
		/// All names resolve before any input, so one unknown name ends the drag with no press. For
		/// "drag A B" the button goes down at A for a frame, is held three frames at A and three at
		/// B, then released at B: eight frames.
		/// </summary>
		private void Drag(string[] words)
		{
			var points = new List<Vector3>();
			for (int i = 1; i < words.Length; i++)
			{
				var go = Find(words[i]);
				if (go == null) { _out.WriteLine("no such object: " + words[i]); return; }
				points.Add(ScreenPoint(go));
			}
			if (points.Count == 0) return;
			EngineHost.SetMouse(points[0], true);
			EngineHost.Frame();
			foreach (var p in points)
			{
				for (int step = 0; step < 3; step++) { EngineHost.SetMouse(p, true); EngineHost.Frame(); }
			}
			EngineHost.SetMouse(points[points.Count - 1], false);
			EngineHost.Frame();
		}

		private void Rotate(bool landscape)
		{
			// Sides come from the current screen, so with 1080x1920 landscape sets 1920x1080 and
			// portrait 1080x1920, whichever way it was before; half a second of play follows.
			int shortSide = Math.Min(Screen.width, Screen.height), longSide = Math.Max(Screen.width, Screen.height);
			if (landscape) EngineHost.SetScreen(longSide, shortSide, DeviceOrientation.LandscapeLeft);
			else EngineHost.SetScreen(shortSide, longSide, DeviceOrientation.Portrait);
			EngineHost.Run(0.5f);
		}

		/// <summary>Where a tap on the object lands on the screen.</summary>
		public static Vector3 ScreenPoint(GameObject go)
		{
			// Objects on or under a Canvas use their transform position as the screen point as is;
			// others use their 2D collider's centre, or their position, through the main camera,
			// and without a main camera the point is (0,0,0).
			if (go.GetComponentInParent<Canvas>() != null) return go.transform.position;
			var cam = Camera.main;
			var col = go.GetComponent<Collider2D>();
			var world = col != null ? col.bounds.center : go.transform.position;
			return cam != null ? cam.WorldToScreenPoint(world) : Vector3.zero;
		}

		/// <summary>An active object by name, or by the end of its path ("Parent/Child").</summary>
		public static GameObject Find(string name)
		{
			// The first match in a depth-first walk of the roots wins: an exact name at any depth,
			// a full path, or a path ending in "/" plus the name, so "Parent/Child" matches
			// "Root/Parent/Child"; inactive objects hide their whole subtree.
			GameObject found = null;
			foreach (var root in EngineHost.RootObjects())
			{
				Visit(root, "", (go, path) =>
				{
					if (found == null && (go.name == name || path.EndsWith("/" + name) || path == name)) found = go;
				});
			}
			return found;
		}

		private static void Visit(GameObject go, string parentPath, Action<GameObject, string> action)
		{
			if (!go.activeSelf) return;
			var path = parentPath.Length == 0 ? go.name : parentPath + "/" + go.name;
			action(go, path);
			foreach (Transform child in go.transform) Visit(child.gameObject, path, action);
		}

		/// <summary>The active objects, indented by depth, with what each shows.</summary>
		public string Show()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scene " + SceneManager.GetActiveScene().name);
			foreach (var root in EngineHost.RootObjects()) ShowObject(root, 0, sb);
			foreach (var gui in GUI.drawn) sb.AppendLine("gui " + gui);
			return sb.ToString();
		}

		private static void ShowObject(GameObject go, int depth, StringBuilder sb)
		{
			if (!go.activeSelf) return;
			sb.Append(' ', depth * 2).Append(go.name);
			foreach (var c in go.GetComponents<Component>()) sb.Append(Describe(c));
			sb.AppendLine();
			foreach (Transform child in go.transform) ShowObject(child.gameObject, depth + 1, sb);
		}

		private static string Describe(Component c)
		{
			// Buttons and toggles are described before the enabled checks, so a disabled Button
			// component still shows as a button.
			if (c is UnityEngine.UI.Button b) return b.interactable ? " [button]" : " [button, disabled]";
			if (c is UnityEngine.UI.Toggle t) return t.isOn ? " [on]" : " [off]";
			if (c is Behaviour be && !be.enabled) return "";
			if (c is Renderer r && !r.enabled) return "";
			// A sprite that the scene code named (a bone's colour) shows its name; blank art shows nothing.
			var sprite = c is SpriteRenderer sr ? sr.sprite : c is UnityEngine.UI.Image img ? img.overrideSprite : null;
			if (sprite != null && sprite.name != "blank" && sprite.name.Length > 0) return " <" + sprite.name + ">";
			// A public instance property or field called text in any letter case counts only if it
			// is a string, and the property is tried before the field.
			var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
			var text = c.GetType().GetProperty("text", flags);
			var field = c.GetType().GetField("text", flags);
			object value = text != null && text.PropertyType == typeof(string) ? text.GetValue(c) : field != null && field.FieldType == typeof(string) ? field.GetValue(c) : null;
			// Newlines are escaped so each object stays on one output line.
			if (value is string s && s.Length > 0) return " \"" + s.Replace("\n", "\\n") + "\"";
			return "";
		}
	}
}
