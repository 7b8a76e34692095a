// Stand-in for the Facebook SDK (Facebook.Unity): no network. It signs in a local user and answers
// the Graph queries and app requests that the game makes from a data file: the GAME_FACEBOOK_DATA
// setting, else src/Resources/FacebookData.json. The sign-in and the deleted requests are kept in
// PlayerPrefs, as the SDK keeps its token. App events are only recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { string RequestID { get; } IEnumerable<string> To { get; } }
	public interface IShareResult : IResult { string PostId { get; } }

	internal class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; } = "";
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public AccessToken AccessToken { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; } = new string[0];
		public string PostId { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
		public string TokenString { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
		public DateTime ExpirationTime { get; internal set; }
	}

	public static class FB
	{
		private const string kLoggedInKey = "FacebookStandInLoggedIn";
		private const string kDeletedKey = "FacebookStandInDeletedRequests";
		private static int _requestCounter;

		/// <summary>The app events logged, latest last.</summary>
		public static readonly List<string> loggedEvents = new List<string>();

		public static bool IsInitialized { get; private set; }
		/// <summary>Signed in on this device: the login is kept with the player's saved data.</summary>
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null && PlayerPrefs.GetInt(kLoggedInKey, 0) == 1; } }

		private static JsonElement Data
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("GAME_FACEBOOK_DATA");
				string text = path != null ? (File.Exists(path) ? File.ReadAllText(path) : "{}") : (Resources.Load("FacebookData") as TextAsset)?.text ?? "{}";
				using (var doc = JsonDocument.Parse(text)) return doc.RootElement.Clone();
			}
		}

		private static string Str(JsonElement e, string name)
		{
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
		}

		/// <summary>
		/// This completes at once, never calls onHideUnity and ignores authResponse.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			AccessToken.CurrentAccessToken = PlayerPrefs.GetInt(kLoggedInKey, 0) == 1 ? Token() : null;
			onInitComplete?.Invoke();
		}

		/// <summary>
		/// This does nothing here, unlike the SDK, which logs an app activation event.
		/// </summary>
		public static void ActivateApp() { }

		private static AccessToken Token()
		{
			var data = Data;
			var perms = new List<string>();
			if (data.TryGetProperty("permissions", out var p)) foreach (var e in p.EnumerateArray()) perms.Add(e.GetString());
			var user = data.TryGetProperty("user", out var u) ? u : default(JsonElement);
			return new AccessToken { UserId = Str(user, "id"), TokenString = "local-" + Str(user, "id"), Permissions = perms, ExpirationTime = DateTime.Now.AddDays(60) };
		}

		/// <summary>
		/// The permissions asked for are ignored and no dialog is shown; the token carries the
		/// permissions listed in the data file.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			var result = new Result();
			if (!Data.TryGetProperty("user", out _)) { result.Error = "No user in the Facebook data file"; }
			else
			{
				AccessToken.CurrentAccessToken = Token();
				PlayerPrefs.SetInt(kLoggedInKey, 1);
				result.AccessToken = AccessToken.CurrentAccessToken;
			}
			callback?.Invoke(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			PlayerPrefs.SetInt(kLoggedInKey, 0);
		}

		private static Dictionary<string, object> Person(JsonElement e)
		{
			var picture = Str(e, "picture");
			return new Dictionary<string, object>
			{
				{ "id", Str(e, "id") },
				{ "name", Str(e, "name") },
				{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "is_silhouette", picture.Length == 0 }, { "url", picture } } } } }
			};
		}

		private static List<string> Deleted()
		{
			var text = PlayerPrefs.GetString(kDeletedKey, "");
			return text.Length == 0 ? new List<string>() : text.Split(',').ToList();
		}

		/// <summary>
		/// Only the paths handled below are answered. Query parameters such as fields, and
		/// formData, are ignored, so a reply does not depend on the fields asked for.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			var result = new Result();
			var data = Data;
			string path = query.Split('?')[0].TrimStart('/');
			if (!IsLoggedIn) result.Error = "Not logged in";
			else if (method == HttpMethod.DELETE)
			{
				var deleted = Deleted();
				if (!deleted.Contains(path)) deleted.Add(path);
				PlayerPrefs.SetString(kDeletedKey, string.Join(",", deleted));
				result.ResultDictionary["success"] = true;
			}
			else if (path == "me")
			{
				result.ResultDictionary = Person(data.GetProperty("user"));
			}
			else if (path == "me/friends")
			{
				var list = new List<object>();
				if (data.TryGetProperty("friends", out var friends)) foreach (var f in friends.EnumerateArray()) list.Add(Person(f));
				result.ResultDictionary["data"] = list;
			}
			else if (path == "me/apprequests")
			{
				var list = new List<object>();
				var deleted = Deleted();
				if (data.TryGetProperty("requests", out var requests))
				{
					foreach (var r in requests.EnumerateArray())
					{
						if (deleted.Contains(Str(r, "id"))) continue;
						list.Add(new Dictionary<string, object>
						{
							{ "id", Str(r, "id") },
							{ "from", new Dictionary<string, object> { { "id", Str(r, "from") } } },
							{ "data", Str(r, "data") }
						});
					}
				}
				result.ResultDictionary["data"] = list;
			}
			else result.Error = "Unknown query " + query;
			callback?.Invoke(result);
		}

		/// <summary>Sends an app request to the friends named; with none named (an invite), the player picks nobody.</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			// No picker dialog is shown, and filters, excludeIds, maxRecipients, data, title and
			// the message are ignored; each request just gets a new local id.
			var recipients = to?.ToArray() ?? new string[0];
			var result = new Result { To = recipients };
			if (!IsLoggedIn) result.Error = "Not logged in";
			else if (recipients.Length == 0) result.Cancelled = true;
			else result.RequestID = "request" + (++_requestCounter);
			callback?.Invoke(result);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			// valueToSum and parameters are dropped and nothing is sent; only the event name is
			// kept.
			loggedEvents.Add(logEvent);
		}
	}
}
