// The Facebook SDK for Unity's own file, as it came in the game's tree (src/Facebook/Unity).
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
