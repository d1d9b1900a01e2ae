/*
 * Coroutine wait measured in unscaled real time; it ends once the deadline set at construction has
 * passed.
 */
using UnityEngine;

public class WaitForSecondsRealtime : CustomYieldInstruction
{
	private float waitTime;

	public WaitForSecondsRealtime(float time)
	{
		this.waitTime = Time.realtimeSinceStartup + time;
	}

	public override bool keepWaiting
	{
		get
		{
			return Time.realtimeSinceStartup < this.waitTime;
		}
	}
}
