// Stand-in for the LL native bridges (Android activity state, Java calls, AppsFlyer and AdMob
// settings, the AdMob banner): there is no native side here, so calls answer as a device without
// those services would.
using System;

public static class LLActivity
{
	public static event Action<bool> OnChangeVisibleState;
}

public static class LLAndroidJavaSingletone<T>
{
	public static TReturn CallStatic<TReturn>(string methodName, params object[] args) { return default(TReturn); }
	public static void CallStatic(string methodName, params object[] args) { }
}

public static class LLAppsflyerSettings
{
	public static string DevKey() { return ""; }
	public static bool EnableDebug() { return false; }
}

public static class LLAdmobSettings
{
	public static string AppKey = "";
	public static string UnitID = "";
}

public static class LLAdmobManager
{
	private static bool _initialized;

	/// <summary>Whether a banner is on screen.</summary>
	public static bool BannerShown { get; private set; }
	public static bool IsBannerAvailable { get { return _initialized; } }
	public static void Initialize() { _initialized = true; }
	public static void ShowBanner() { BannerShown = _initialized; }
	public static void HideBanner() { BannerShown = false; }
}
