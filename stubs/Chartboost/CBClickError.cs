// The Chartboost SDK's own file, as it came in the game's tree (src/ChartboostSDK).
namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
