/// <summary>
/// States reported by a cloud stats save service: unavailable, downloading or downloaded.
/// </summary>
public enum CloudSyncStatus
{
	NotAvailable,
	Downloading,
	Downloaded
}
