// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
using Facebook.Unity;

namespace Facebook.Unity
{
	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken
		{
			get;
		}
	}
}
