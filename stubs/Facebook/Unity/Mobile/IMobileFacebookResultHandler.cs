// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
namespace Facebook.Unity.Mobile
{
	internal interface IMobileFacebookResultHandler : IFacebookResultHandler
	{
		void OnAppInviteComplete(ResultContainer resultContainer);

		void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

		void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
	}
}
