/// <summary>
/// One sample: a soulgem amount recorded at a session time in seconds.
/// </summary>
public class SoulgemDatapoint
{
	public float Timestamp
	{
		get;
		set;
	}

	public int Amount
	{
		get;
		set;
	}
}
