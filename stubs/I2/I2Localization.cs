// Stand-in for I2 Localization (I2.Loc): terms read from src/Resources/I2Languages.csv (a Term
// column, then one column a language), the current language, Localize components that put a term's
// translation into their text, and LocalizationParamsManager, whose parameters fill the {[NAME]}
// places of the texts under it.
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		private static List<string> _languages;
		private static Dictionary<string, string[]> _terms;
		private static string _current;

		public static event Action OnLocalizeEvent;

		private static void Load()
		{
			if (_terms != null) return;
			_terms = new Dictionary<string, string[]>();
			_languages = new List<string>();
			var asset = Resources.Load("I2Languages") as TextAsset;
			if (asset == null) return;
			var rows = ParseCsv(asset.text);
			for (int i = 1; i < rows[0].Count; i++) _languages.Add(rows[0][i]);
			for (int r = 1; r < rows.Count; r++)
				if (rows[r].Count > 1 && rows[r][0].Length > 0) _terms[rows[r][0]] = rows[r].GetRange(1, rows[r].Count - 1).ToArray();
		}

		private static List<List<string>> ParseCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
					else if (c == '"') quoted = false;
					else cell.Append(c);
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { row.Add(cell.ToString()); cell.Clear(); }
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					row.Add(cell.ToString()); cell.Clear();
					rows.Add(row); row = new List<string>();
				}
				else cell.Append(c);
			}
			if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
			return rows;
		}


		public static string CurrentLanguage
		{
			get { Load(); return _current ?? (_languages.Count > 0 ? _languages[0] : ""); }
			set
			{
				Load();
				if (_current == value || !_languages.Contains(value)) return;
				_current = value;
				LocalizeAll();
			}
		}


		/// <summary>Refreshes every Localize component, as a change of language does.</summary>
		public static void LocalizeAll()
		{
			foreach (var l in UnityEngine.Object.FindObjectsOfType<Localize>()) l.OnLocalize();
			OnLocalizeEvent?.Invoke();
		}

		public static bool TryGetTranslation(string term, out string translation, string overrideLanguage = null)
		{
			Load();
			translation = null;
			if (term == null || !_terms.TryGetValue(term, out var values)) return false;
			int index = _languages.IndexOf(overrideLanguage ?? CurrentLanguage);
			if (index < 0 || index >= values.Length || values[index].Length == 0) return false;
			translation = values[index];
			return true;
		}

		/// <summary>The term's text in the current language; null when the term has none.</summary>
		public static string GetTranslation(string Term)
		{
			TryGetTranslation(Term, out var translation);
			return translation;
		}

		public static string GetTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreRTLnumbers, bool applyParameters, GameObject localParametersRoot, string overrideLanguage)
		{
			// FixForRTL, maxLineLengthForRTL and ignoreRTLnumbers are ignored, so right-to-left
			// text is not reshaped, unlike I2 Localization, which fixes it when FixForRTL is true.
			TryGetTranslation(Term, out var translation, overrideLanguage);
			if (applyParameters && translation != null && localParametersRoot != null)
				translation = ApplyParameters(translation, localParametersRoot.GetComponents<ILocalizationParamsManager>());
			return translation;
		}

		internal static string ApplyParameters(string text, ILocalizationParamsManager[] managers)
		{
			int start;
			int from = 0;
			while ((start = text.IndexOf("{[", from, StringComparison.Ordinal)) >= 0)
			{
				int end = text.IndexOf("]}", start, StringComparison.Ordinal);
				if (end < 0) break;
				var name = text.Substring(start + 2, end - start - 2);
				string value = null;
				foreach (var m in managers) if ((value = m.GetParameterValue(name)) != null) break;
				if (value == null) { from = end + 2; continue; }
				text = text.Substring(0, start) + value + text.Substring(end + 2);
				from = start + value.Length;
			}
			return text;
		}
	}

	public class Localize : MonoBehaviour
	{
		public string mTerm = "";

		public string Term { get { return mTerm; } set { SetTerm(value); } }

		public void SetTerm(string primary)
		{
			mTerm = primary;
			OnLocalize();
		}

		private void OnEnable() { OnLocalize(); }

		/// <summary>Puts the term's translation, with this object's parameters, into its text.</summary>
		public void OnLocalize()
		{
			if (string.IsNullOrEmpty(mTerm)) return;
			var translation = LocalizationManager.GetTranslation(mTerm);
			if (translation == null) return;
			translation = LocalizationManager.ApplyParameters(translation, GetComponents<ILocalizationParamsManager>());
			// Only TMP_Text, Text and TextMesh targets are filled here, whereas I2 Localization
			// also localizes other components such as images, sprites and fonts.
			var tmp = GetComponent<TMP_Text>();
			if (tmp != null) { tmp.text = translation; return; }
			var text = GetComponent<Text>();
			if (text != null) { text.text = translation; return; }
			var mesh = GetComponent<TextMesh>();
			if (mesh != null) mesh.text = translation;
		}
	}

	public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
	{
		[Serializable]
		public struct ParamValue
		{
			public string Name, Value;
		}

		public List<ParamValue> _Params = new List<ParamValue>();

		public string GetParameterValue(string Param)
		{
			foreach (var p in _Params) if (p.Name == Param) return p.Value;
			return null;
		}

		public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
		{
			int index = _Params.FindIndex(p => p.Name == ParamName);
			var entry = new ParamValue { Name = ParamName, Value = ParamValue };
			if (index >= 0) _Params[index] = entry; else _Params.Add(entry);
			if (localize) GetComponent<Localize>()?.OnLocalize();
		}
	}
}
