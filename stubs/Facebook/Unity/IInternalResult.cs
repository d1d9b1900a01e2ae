// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
namespace Facebook.Unity
{
	internal interface IInternalResult : IResult
	{
		string CallbackId
		{
			get;
		}
	}
}
