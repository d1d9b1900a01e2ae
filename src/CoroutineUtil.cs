/*
 * Waits the given time in unscaled real seconds, checking once per frame, so it keeps running when
 * Time.timeScale is zero.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil 
{
	public static IEnumerator WaitForRealSeconds (float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
}
