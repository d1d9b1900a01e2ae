// The GameAnalytics SDK's own file, as it came in the game's tree (src/GameAnalyticsSDK).
namespace GameAnalyticsSDK
{
	public enum GAPlatform
	{
		None,
		iOS,
		Android
	}
}
