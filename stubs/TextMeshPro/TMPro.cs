// Stand-in for TextMeshPro (TMPro): text components holding their text, colour, font size and
// margins; bounds are measured from the visible characters (rich-text tags left out).
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		public string text = "";
		public float fontSize = 36f;
		public Vector4 margin;

		/// <summary>The text as it shows, without rich-text tags.</summary>
		public string GetParsedText() { return Regex.Replace(text ?? "", "<[^>]*>", ""); }

		public Bounds bounds
		{
			get
			{
				var visible = GetParsedText();
				return new Bounds(Vector3.zero, new Vector3(visible.Length * fontSize * 0.6f, visible.Length > 0 ? fontSize * 1.2f : 0f, 0));
			}
		}
		public float preferredWidth { get { return bounds.size.x; } }
		public void ForceMeshUpdate() { }
	}

	public class TextMeshProUGUI : TMP_Text { }

	public class TextMeshPro : TMP_Text
	{
		public int sortingOrder;
	}
}
