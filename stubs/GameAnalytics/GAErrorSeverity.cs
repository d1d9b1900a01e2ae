namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 names no member.
		/// </summary>
		Debug = 1,
		Info,
		Warning,
		Error,
		Critical
	}
}
