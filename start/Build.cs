// Helpers the scene code builds objects with, as Unity's scene files and prefabs would hold them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Start
{
	public static class Build
	{
		public static GameObject Object(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Object<T>(string name, Transform parent = null) where T : Component
		{
			return Object(name, parent).AddComponent<T>();
		}

		public static GameObject UI(string name, Transform parent, Vector2 position = default(Vector2), Vector2? size = null)
		{
			var go = new GameObject(name, typeof(RectTransform));
			var rt = (RectTransform)go.transform;
			if (parent != null) rt.SetParent(parent, false);
			rt.sizeDelta = size ?? new Vector2(200, 100);
			rt.anchoredPosition = position;
			return go;
		}

		public static T UI<T>(string name, Transform parent, Vector2 position = default(Vector2), Vector2? size = null) where T : Component
		{
			return UI(name, parent, position, size).AddComponent<T>();
		}

		public static Camera Camera(float size = 5f)
		{
			var cam = Object<Camera>("Main Camera");
			cam.tag = "MainCamera";
			cam.orthographicSize = size;
			cam.transform.position = new Vector3(0, 0, -10);
			return cam;
		}

		/// <summary>A screen-space canvas the size of the screen, its origin at the bottom left corner.</summary>
		public static Canvas Canvas(string name)
		{
			var go = new GameObject(name, typeof(RectTransform));
			var rt = (RectTransform)go.transform;
			rt.sizeDelta = new Vector2(Screen.width, Screen.height);
			rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			go.AddComponent<CanvasScaler>();
			return go.AddComponent<Canvas>();
		}

		/// <summary>Gives a text an I2 term whose {[PARAMETERS]} the code fills, and hands back those parameters.</summary>
		public static I2.Loc.LocalizationParamsManager Localized(Component text, string term)
		{
			text.gameObject.AddComponent<I2.Loc.Localize>().mTerm = term;
			return text.gameObject.AddComponent<I2.Loc.LocalizationParamsManager>();
		}

		public static Text Text(string name, Transform parent, string text, Vector2 position = default(Vector2))
		{
			var t = UI<Text>(name, parent, position);
			t.text = text;
			return t;
		}

		public static Button Button(string name, Transform parent, UnityAction onClick, Vector2 position = default(Vector2))
		{
			var go = UI(name, parent, position);
			go.AddComponent<Image>().sprite = Blank();
			var b = go.AddComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		/// <summary>Sets a serialized field, private or not, as the inspector does.</summary>
		public static void Set(object target, string field, object value)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (f != null) { f.SetValue(target, value); return; }
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		}

		/// <summary>Gives every unset field of this type its own named asset, as sounds and music are assigned in the inspector.</summary>
		public static void Assets<T>(object target) where T : UnityEngine.Object, new()
		{
			foreach (var f in target.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				if (f.FieldType == typeof(T) && f.GetValue(target) == null) f.SetValue(target, new T { name = f.Name });
		}

		/// <summary>A blank sprite standing in for art.</summary>
		public static UnityEngine.Sprite Blank(float width = 100, float height = 100)
		{
			var tex = new Texture2D((int)width, (int)height) { name = "blank" };
			return UnityEngine.Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		}

		public static SpriteRenderer Sprite(string name, Transform parent, Vector3 localPosition = default(Vector3))
		{
			var sr = Object<SpriteRenderer>(name, parent);
			sr.sprite = Blank();
			sr.transform.localPosition = localPosition;
			return sr;
		}

		/// <summary>Blank sprites, one a slot of an inspector array (colours, states, art variants).</summary>
		public static UnityEngine.Sprite[] Blanks(int count)
		{
			var sprites = new UnityEngine.Sprite[count];
			for (int i = 0; i < count; i++) sprites[i] = Blank();
			return sprites;
		}

		public static T Tmp<T>(string name, Transform parent, string text = "", Vector2 position = default(Vector2)) where T : TMPro.TMP_Text
		{
			var t = UI<T>(name, parent, position);
			t.text = text;
			return t;
		}

		/// <summary>A prefab: built like a scene object, kept out of the scene for Instantiate to copy.</summary>
		public static GameObject Prefab(string name, bool ui = false)
		{
			return EngineHost.MakePrefab(ui ? UI(name, null) : Object(name));
		}

		/// <summary>Records the object's rect as both its portrait and landscape place, as a RectPosition field is saved in the inspector.</summary>
		public static void Positions(Component target, params string[] fields)
		{
			var rt = (RectTransform)target.transform;
			foreach (var field in fields)
			{
				var f = target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				var pos = Activator.CreateInstance(f.FieldType);
				foreach (var name in new[] { "anchoredPosition", "anchorMin", "anchorMax", "offsetMin", "offsetMax", "pivot", "sizeDelta" })
					f.FieldType.GetField(name).SetValue(pos, typeof(RectTransform).GetProperty(name).GetValue(rt));
				f.SetValue(target, pos);
			}
		}

		/// <summary>A button's onClick that calls a method with an int or string argument, as the inspector saves it.</summary>
		public static void OnClick(Button button, MonoBehaviour target, string method, int argument, string text = null)
		{
			var call = button.gameObject.AddComponent<PersistentCall>();
			call.target = target;
			call.method = method;
			call.argument = argument;
			call.text = text;
			button.onClick.AddListener(call.Call);
		}
	}

	/// <summary>A persistent call with an argument: copied with its prefab, it calls the copy's method.</summary>
	public class PersistentCall : MonoBehaviour
	{
		public MonoBehaviour target;
		public string method;
		public int argument;

		public string text;

		public void Call() { target.GetType().GetMethod(method).Invoke(target, new object[] { text != null ? (object)text : argument }); }
	}
}
