// Stand-in for the TimeManager singleton package that the game reaches as both
// ELBELIA.TimeManagerSingleton.TimeManager and HM.TimeManagerSingleton.TimeManager: one object
// (the HM type derives from the other) keeping time stamps by key on the real clock, saved in
// PlayerPrefs so that they survive a restart. A key never stamped counts from the epoch.
using System;
using System.Globalization;
using UnityEngine;

namespace ELBELIA.TimeManagerSingleton
{
	public class TimeManager : Singleton<TimeManager>
	{
		private const string kPrefix = "TimeManagerStamp_";

		public event Action<TimeManager> OnTimeManagerUpdated;

		private static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		private long StampForKey(string key)
		{
			return long.TryParse(PlayerPrefs.GetString(kPrefix + key, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out var stamp) ? stamp : 0;
		}

		/// <summary>Stamps the key now, moved by offsetSeconds (a negative offset dates it back).</summary>
		public void ResetTimeStampForKey(string key, int offsetSeconds)
		{
			PlayerPrefs.SetString(kPrefix + key, (Now + offsetSeconds).ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>Seconds since the key's stamp.</summary>
		public int ElapsedTimeForKey(string key)
		{
			return (int)Math.Min(int.MaxValue, Now - StampForKey(key));
		}

		/// <summary>Seconds left until the interval since the key's stamp has passed; zero or less once it has.</summary>
		public int FireTimeWithTimeInterval(float interval, string key)
		{
			return (int)Math.Max(int.MinValue, (long)interval - (Now - StampForKey(key)));
		}

		private void Start() { Updated(); }

		private void OnApplicationPause(bool paused) { if (!paused) Updated(); }

		private void Updated() { OnTimeManagerUpdated?.Invoke(this); }
	}
}

namespace HM.TimeManagerSingleton
{
	public class TimeManager : ELBELIA.TimeManagerSingleton.TimeManager { }
}

namespace HM
{
}
