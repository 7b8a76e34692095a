// Stand-in for the iOS haptics plugin's TapticManager: it keeps the haptics asked for; nothing
// vibrates. (The TapticNotification and TapticImpact enums are in src/TapticManager.cs.)
using System.Collections.Generic;

public static class TapticManager
{
	/// <summary>The haptics played, latest last.</summary>
	public static readonly List<string> played = new List<string>();

	public static void Notification(TapticNotification type) { played.Add("Notification " + type); }
	public static void Impact(TapticImpact type) { played.Add("Impact " + type); }
}
