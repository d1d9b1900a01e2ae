// Stand-in for the Adjust SDK 3.x (Adjust): no network is used; the launch does nothing.
using UnityEngine;

public class Adjust : MonoBehaviour
{
	public enum Environment { Sandbox, Production }

	public enum LogLevel { Verbose, Debug, Info, Warn, Error, Assert }

	public string appToken;
	public Environment environment;
	public LogLevel logLevel = LogLevel.Info;
	public bool eventBuffering;

	public static void appDidLaunch(string appToken, Environment environment, LogLevel logLevel, bool eventBuffering)
	{
	}
}
