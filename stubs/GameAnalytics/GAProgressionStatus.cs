// The GameAnalytics SDK's own file, as it came in the game's tree (src/GameAnalyticsSDK).
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 names no member.
		/// </summary>
		Start = 1,
		Complete,
		Fail
	}
}
