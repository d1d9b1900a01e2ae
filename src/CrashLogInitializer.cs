/*
 * Initializes crash reporting in Awake, passing an app ID and two empty strings.
 */
using UnityEngine;
using UnityEngine.CrashLog;

public class CrashLogInitializer : MonoBehaviour
{
	void Awake()
	{
        CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", string.Empty, string.Empty);
	}
}
