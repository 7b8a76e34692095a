// Stand-in for UnityEngine.SceneManagement, PlayerPrefs, Resources and TextAsset: scenes are built
// by the start program's builder for their name; PlayerPrefs live in a file in the folder that the
// GAME_SAVE_DIR setting names; Resources.Load reads files under src/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		internal static string pending;
		private static Scene _active;
		private static readonly List<(string name, AsyncOperation op)> _loads = new List<(string, AsyncOperation)>();

		public static event UnityAction<Scene, Scene> activeSceneChanged;
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return _active; }

		public static void LoadScene(string sceneName) { pending = sceneName; }
		/// <summary>
		/// The mode is ignored here, so an Additive load replaces the scene just as Single does,
		/// unlike Unity, which keeps the loaded scenes and adds the new one.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) { pending = sceneName; }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			_loads.Add((sceneName, op));
			return op;
		}
		/// <summary>
		/// The mode is dropped here as well, so an additive async load also ends as the one active
		/// scene.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(sceneName); }

		internal static void UpdateLoads()
		{
			foreach (var load in _loads.ToArray())
			{
				load.op.progress = Math.Min(0.9f, load.op.progress + 0.3f);
				if (load.op.progress >= 0.9f && load.op.allowSceneActivation)
				{
					_loads.Remove(load);
					pending = load.name;
					load.op.progress = 1f;
					load.op.isDone = true;
				}
			}
		}

		internal static void SetActive(string sceneName, Scene previous)
		{
			_active = new Scene { name = sceneName };
			sceneLoaded?.Invoke(_active, LoadSceneMode.Single);
			activeSceneChanged?.Invoke(previous, _active);
		}

		internal static void Reset()
		{
			pending = null;
			_loads.Clear();
			_active = default(Scene);
			activeSceneChanged = null;
			sceneLoaded = null;
		}
	}
}

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> _values;
		private static bool _dirty;

		/// <summary>The save folder: the GAME_SAVE_DIR setting, else ./save.</summary>
		public static string Folder
		{
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save"); }
		}
		private static string _file;

		private static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (_values == null)
				{
					_file = Path.Combine(Folder, "playerprefs.json");
					_values = File.Exists(_file)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_file))
						: new Dictionary<string, JsonElement>();
				}
				return _values;
			}
		}

		private static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); _dirty = true; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (v.TryGetInt32(out var i) ? i : (int)v.GetDouble()) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { _dirty |= Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); _dirty = true; }
		public static void Save() { _dirty = true; Flush(); }

		internal static void Flush()
		{
			if (!_dirty || _values == null) return;
			_dirty = false;
			Directory.CreateDirectory(Path.GetDirectoryName(_file));
			File.WriteAllText(_file, JsonSerializer.Serialize(_values));
		}
		internal static void Reload() { _values = null; _dirty = false; }
	}

	public class TextAsset : Object
	{
		private readonly string _text;
		private readonly byte[] _bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _text = text; _bytes = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { _bytes = bytes; _text = System.Text.Encoding.UTF8.GetString(bytes); }
		public string text { get { return _text; } }
		public byte[] bytes { get { return _bytes; } }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, TextAsset> _cache = new Dictionary<string, TextAsset>();

		public static Object Load(string path)
		{
			if (_cache.TryGetValue(path, out var cached)) return cached;
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(folder)) return null;
			foreach (var file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
			{
				// Every matching file comes back as a TextAsset named by the path's last part,
				// whatever its extension, where Unity would give an image as a Texture2D, for
				// example.
				var asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				_cache[path] = asset;
				return asset;
			}
			return null;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		public static Object Load(string path, Type type) { var o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
	}
}
