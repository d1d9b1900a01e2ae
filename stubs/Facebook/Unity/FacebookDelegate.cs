// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
namespace Facebook.Unity
{
	/// <summary>
	/// T is limited to IResult types.
	/// </summary>
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
