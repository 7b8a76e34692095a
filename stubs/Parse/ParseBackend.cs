// Stand-in for the Parse backend that ParseManager talks to: no network. It answers from a data
// file (the GAME_PARSE_DATA setting, else src/Resources/ParseData.json) holding the friends'
// scores and level packs by Facebook id and the number of players on each page of the level book, and keeps the
// player's own uploads in PlayerPrefs.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Parse
{
	public static class ParseBackend
	{
		private const string kUserKey = "ParseStandInUser";

		private static JsonElement Data
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_PARSE_DATA");
				string text = path != null && File.Exists(path) ? File.ReadAllText(path) : (Resources.Load("ParseData") as TextAsset)?.text ?? "{}";
				using (var doc = JsonDocument.Parse(text)) return doc.RootElement.Clone();
			}
		}


		public static void LogIn(string user) { PlayerPrefs.SetString(kUserKey, user); }
		public static void LogOut() { PlayerPrefs.DeleteKey(kUserKey); }

		private static int? ValueOf(string table, string facebookId)
		{
			var data = Data;
			if (data.TryGetProperty(table, out var values) && values.TryGetProperty(facebookId, out var v) && v.TryGetInt32(out var value))
				return value;
			return null;
		}

		/// <summary>The score saved for a Facebook id, or null if the backend has none.</summary>
		public static int? ScoreOf(string facebookId) { return ValueOf("scores", facebookId); }

		/// <summary>The level pack a Facebook id plays, or null if the backend has none.</summary>
		public static int? PackOf(string facebookId) { return ValueOf("packs", facebookId); }

		public static int PlayersOnPage(int page)
		{
			var data = Data;
			if (!data.TryGetProperty("playersOnPage", out var pages) || page < 0 || page >= pages.GetArrayLength()) return 0;
			return pages[page].GetInt32();
		}
	}
}
