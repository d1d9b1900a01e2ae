// The GameAnalytics SDK's own file, as it came in the game's tree (src/GameAnalyticsSDK).
namespace GameAnalyticsSDK
{
	public enum GAPlatformSignUp
	{
		/// <summary>
		/// Unlike in GAPlatform, iOS here is 0, so the two enums do not share values.
		/// </summary>
		iOS,
		Android
	}
}
