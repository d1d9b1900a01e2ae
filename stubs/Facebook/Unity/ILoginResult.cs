using Facebook.Unity;

namespace Facebook.Unity
{
	public interface ILoginResult : IResult
	{
		AccessToken AccessToken
		{
			get;
		}
	}
}
