/// <summary>
/// Contract for registering remote notifications and scheduling local ones a number of days ahead.
/// </summary>
public interface INotificationService
{
	bool LocalNotificationsFired { get; }

	string DeviceToken { get; }

	NotificationPlatform Platform { get; }

	void RegisterRemoteNotifications();

	void ClearLocalNotifications();

	void ScheduleLocalNotificationIn(string body, int days);
}
