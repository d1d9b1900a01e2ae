namespace GameAnalyticsSDK
{
	public enum GAPlatform
	{
		None,
		iOS,
		Android
	}
}
