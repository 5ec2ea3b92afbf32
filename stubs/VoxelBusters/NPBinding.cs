// Stand-in for the Voxel Busters Native Plugins (a device: plain). Sharing prints the message and
// the shared file's size, or that the file is missing; the notification service keeps and prints
// each local notification with its fire date.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class NPBinding
{
	public static readonly UI UI = new UI();
	public static readonly Sharing Sharing = new Sharing();
	public static readonly NotificationService NotificationService = new NotificationService();

	static NPBinding() { Host.resets += () => { Sharing.shared.Clear(); NotificationService.scheduled.Clear(); }; }
}

namespace VoxelBusters.Utility
{
	// Only named by a `using` in the game's scripts.
	internal static class Placeholder { }
}

namespace VoxelBusters.NativePlugins
{
	public enum eShareOptions { MESSAGE, MAIL, FB, TWITTER, WHATSAPP }

	public class UI
	{
		public void SetPopoverPointAtLastTouchPosition() { }
	}

	public class Sharing
	{
		public delegate void SharingCompletion(string result);
		/// <summary>Each shared message and file path, in order.</summary>
		public List<string> shared = new List<string>();

		public void ShareImageAtPath(string message, string imagePath, eShareOptions[] excludedOptions, SharingCompletion onCompletion)
		{
			shared.Add(message + "|" + imagePath);
			Debug.Log("Share \"" + message + "\" " + (File.Exists(imagePath) ? new FileInfo(imagePath).Length + " bytes" : "file missing: " + imagePath));
		}
	}

	public class NotificationService
	{
		public List<CrossPlatformNotification> scheduled = new List<CrossPlatformNotification>();

		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			scheduled.Add(notification);
			Debug.Log("Notification \"" + notification.AlertBody + "\" at " + notification.FireDate.ToString("HH:mm"));
			return scheduled.Count.ToString();
		}
	}

	public class CrossPlatformNotification
	{
		public string AlertBody;
		public DateTime FireDate;
		public iOSSpecificProperties iOSProperties;
		public AndroidSpecificProperties AndroidProperties;

		public class iOSSpecificProperties
		{
			public bool HasAction;
			public string AlertAction;
		}

		public class AndroidSpecificProperties
		{
			public string ContentTitle, TickerText, CustomSound, LargeIcon;
		}
	}
}
