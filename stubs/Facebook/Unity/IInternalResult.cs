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
