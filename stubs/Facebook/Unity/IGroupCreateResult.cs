namespace Facebook.Unity
{
	public interface IGroupCreateResult : IResult
	{
		string GroupId
		{
			get;
		}
	}
}
