// The Chartboost SDK's own file, as it came in the game's tree (src/ChartboostSDK).
namespace ChartboostSDK
{
	public enum CBLevelType
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 names no member.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA,
		CHARACTER_LEVEL,
		OTHER_SEQUENTIAL,
		OTHER_NONSEQUENTIAL
	}
}
