/*
 * Base for input sources, which report a swipe, tap or back-button action through GetAction.
 */
using UnityEngine;

public abstract class Control 
{
	public enum ActionType
	{
		LeftSwipe,
		RightSwipe,
		UpSwipe,
		DownSwipe,
		Tap,
		DoubleTap,
		DeviceBackButtonPress,

		None = 0xFFFFFF
	}

	public abstract ActionType GetAction();
}
