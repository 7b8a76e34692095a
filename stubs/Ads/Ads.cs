// Stand-in for the ads and analytics SDK: SingletonMonoBehaviour<T>, AdvertisingManager (rewarded
// video, interstitial and cross-promo, with their events; a video shown plays for a few seconds of
// game time and ends as watched), AnalyticsManager (event counters kept in PlayerPrefs) and
// PGAnalyticsKeys. No ad network is reached.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					var go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}
}

public class AdvertisingManager : SingletonMonoBehaviour<AdvertisingManager>
{
	public const float kAdSeconds = 2f;

	public static event Action OnVideoAdStarted, OnVideoAdFinish, OnInterstitialAdStarted, OnInterstitialAdFinish;

	/// <summary>The ads shown, latest last.</summary>
	public static readonly List<string> shown = new List<string>();

	private Action<bool> _onVideoFinished;

	public bool IsVideoAvailable { get { return !IsVideoShowing && !IsInterstitialShowing; } }
	public bool IsVideoShowing { get; private set; }
	public bool IsInterstitialShowing { get; private set; }

	public void ShowVideo(Action<bool> onFinished)
	{
		shown.Add("video");
		IsVideoShowing = true;
		_onVideoFinished = onFinished;
		OnVideoAdStarted?.Invoke();
		Invoke("VideoEnded", kAdSeconds);
	}

	private void VideoEnded()
	{
		IsVideoShowing = false;
		OnVideoAdFinish?.Invoke();
		var callback = _onVideoFinished;
		_onVideoFinished = null;
		callback?.Invoke(true);
	}

	public void ShowInterstitial()
	{
		shown.Add("interstitial");
		IsInterstitialShowing = true;
		OnInterstitialAdStarted?.Invoke();
		Invoke("InterstitialEnded", kAdSeconds);
	}

	private void InterstitialEnded()
	{
		IsInterstitialShowing = false;
		OnInterstitialAdFinish?.Invoke();
	}

	public void ShowCrossPromo() { shown.Add("crosspromo"); }
}

public class AnalyticsManager : SingletonMonoBehaviour<AnalyticsManager>
{
	/// <summary>The counter events logged, latest last.</summary>
	public static readonly List<string> logged = new List<string>();

	public void IncreaseEventCounterAndLogOnValues(string counterKey, int[] triggers, bool logEveryTime)
	{
		int count = PlayerPrefs.GetInt(counterKey, 0) + 1;
		PlayerPrefs.SetInt(counterKey, count);
		if (logEveryTime || Array.IndexOf(triggers, count) >= 0) logged.Add(counterKey + "=" + count);
	}
}

public static class PGAnalyticsKeys
{
	public const string MATCHES_COUNT = "MatchesCount";
	public static readonly int[] MATCHES_COUNT_TRIGGERS = { 1, 5, 10, 25, 50, 100 };
}
