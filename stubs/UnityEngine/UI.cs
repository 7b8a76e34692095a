// Stand-in for UnityEngine.UI (Canvas, CanvasScaler, Text, Image, Button, Toggle, layout groups),
// IMGUI (GUI, GUIStyle) and the EventSystem's EventTrigger: the components hold their values, a Button's onClick and a Toggle's
// onValueChanged run when the start program taps them, GUI.Button answers a tap on its text.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class GUIStyleState { public Color textColor = Color.black; }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		/// <summary>
		/// Only fontSize and alignment are copied, so the copy gets a fresh normal state with black
		/// text, while Unity's copy constructor copies the whole style.
		/// </summary>
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; }
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		/// <summary>What the OnGUI methods drew this frame, as text.</summary>
		public static readonly List<string> drawn = new List<string>();
		internal static string clickText;

		public static GUISkin skin { get; } = new GUISkin();
		public static Color color = Color.white;

		public static bool Button(Rect position, string text)
		{
			drawn.Add("[" + text + "]");
			if (clickText == null || clickText != text) return false;
			clickText = null;
			return true;
		}
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(text); }
	}
}

namespace UnityEngine.UI
{
	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public class UIBehaviour : MonoBehaviour { }

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight;
	}

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
		/// <summary>
		/// Does nothing here, and Image does not override it, so no image takes its sprite's size
		/// as it would in Unity.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class MaskableGraphic : Graphic { public bool maskable = true; }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public Font font;
		public TextAnchor alignment;
		/// <summary>
		/// Estimated as half the font size per character, where Unity measures the font's glyphs.
		/// </summary>
		public float preferredWidth { get { return text.Length * fontSize * 0.5f; } }
		public float preferredHeight { get { return fontSize * 1.2f; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
		public enum Origin360 { Bottom, Right, Top, Left }

		public Sprite sprite;
		public Sprite overrideSprite { get { return _override ?? sprite; } set { _override = value; } }
		private Sprite _override;
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1f;
		public bool fillClockwise = true;
		public int fillOrigin;
	}


	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		/// <summary>
		/// Falls back to an Image on the same object when targetGraphic is not one, while Unity
		/// gives only targetGraphic as an Image.
		/// </summary>
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>What a tap on the button does: onClick, when the button can take it.</summary>
		internal bool Press()
		{
			if (!interactable || !isActiveAndEnabled) return false;
			onClick.Invoke();
			return true;
		}
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		private bool _isOn;
		public bool isOn
		{
			get { return _isOn; }
			set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
		}
		internal bool Press()
		{
			if (!interactable || !isActiveAndEnabled) return false;
			isOn = !isOn;
			return true;
		}
	}

	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();
		public TextAnchor childAlignment;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
		public bool childControlHeight;
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class LayoutElement : UIBehaviour
	{
		public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1, flexibleWidth = -1, flexibleHeight = -1;
	}


	public static class LayoutRebuilder
	{
		public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Stand-in for the EventSystem's EventTrigger on a 2D collider: the scene's pointer
	/// handlers run on a press and a release over the object.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public UnityEvent pointerDown = new UnityEvent();
		public UnityEvent pointerUp = new UnityEvent();

		private void OnMouseDown() { pointerDown.Invoke(); }
		private void OnMouseUp() { pointerUp.Invoke(); }
	}
}
