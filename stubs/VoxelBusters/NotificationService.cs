// Stand-in for VoxelBusters Cross Platform Native Plugins' notifications: the event raised when the
// app is launched from a local notification. No notification ever launches the app here.
using System;

namespace VoxelBusters.NativePlugins
{
	public class CrossPlatformNotification
	{
		public string AlertBody { get; set; }
	}

	public static class NotificationService
	{
		public static event Action<CrossPlatformNotification> DidLaunchWithLocalNotificationEvent;
	}
}
