// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IAppLinkResult : IResult
	{
		string Url
		{
			get;
		}

		string TargetUrl
		{
			get;
		}

		string Ref
		{
			get;
		}

		IDictionary<string, object> Extras
		{
			get;
		}
	}
}
