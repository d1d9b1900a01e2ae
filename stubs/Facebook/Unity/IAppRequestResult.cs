// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IAppRequestResult : IResult
	{
		string RequestID
		{
			get;
		}

		IEnumerable<string> To
		{
			get;
		}
	}
}
