// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error
		{
			get;
		}

		IDictionary<string, object> ResultDictionary
		{
			get;
		}

		string RawResult
		{
			get;
		}

		bool Cancelled
		{
			get;
		}
	}
}
