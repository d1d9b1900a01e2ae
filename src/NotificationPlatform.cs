/// <summary>
/// Byte-sized platform tag returned by a notification service's Platform property.
/// </summary>
public enum NotificationPlatform : byte
{
	iOS,
	Android,
	WindowsPhone,
	WindowsRT
}
