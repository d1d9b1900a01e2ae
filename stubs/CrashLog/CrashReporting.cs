// Stand-in for Unity's crash reporting service (UnityEngine.CrashLog.CrashReporting): no network is used; it does nothing.
namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		public static void Init(string appId, string version, string userMetadata)
		{
		}
	}
}
