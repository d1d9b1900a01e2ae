/// <summary>
/// Byte-sized set of target platform kinds, from mobile to desktop.
/// </summary>
public enum PlatformType : byte
{
	iOS,
	Android,
	WindowsPhone,
	WinRT,
	DesktopOS
}
