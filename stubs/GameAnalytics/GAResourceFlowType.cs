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
