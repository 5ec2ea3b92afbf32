// Stand-in for the GameThrive push service (plain): Init keeps the app id and the handler.
using System.Collections.Generic;

public static class GameThrive
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	public static string appId;
	public static NotificationReceived handler;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		GameThrive.appId = appId;
		handler = inNotificationDelegate;
	}
}
