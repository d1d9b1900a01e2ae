/*
 * Holds the leaderboard identifier string used for top scores.
 */
namespace IxvirenRun
{
	public static class GPGSIds
	{
		public const string leaderboard_topscores = "LEADERBOARD_ID_PLACEHOLDER";
	}
}
