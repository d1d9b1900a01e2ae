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
