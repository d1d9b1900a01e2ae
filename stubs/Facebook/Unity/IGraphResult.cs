// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public interface IGraphResult : IResult
	{
		IList<object> ResultList
		{
			get;
		}

		Texture2D Texture
		{
			get;
		}
	}
}
