namespace Facebook.Unity
{
	public interface IShareResult : IResult
	{
		string PostId
		{
			get;
		}
	}
}
