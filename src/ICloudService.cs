/// <summary>
/// Key-value cloud store: reads values, commits strings, resets data and announces changed keys.
/// </summary>
public interface ICloudService
{
	event KeyChangedDelegate keyChangedEvent;

	object GetValue(string key);

	void CommitString(string key, string value);

	void ResetData();
}
