// The GameAnalytics SDK's own file, as it came in the game's tree (src/GameAnalyticsSDK).
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 names no member.
		/// </summary>
		Source = 1,
		Sink
	}
}
