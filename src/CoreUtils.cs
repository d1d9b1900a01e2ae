/*
 * Blends Vector3 angles along an animation curve. Each target component is first shifted by 360
 * where that brings it closer to the start, so the blend takes the shorter way round.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Core utilities for Unity, handles useful little methods.
/// </summary>
public static class CoreUtils
{
	/// <summary>
	/// Apply easing to two Vector3 values.
	/// </summary>
	public static Vector3 Ease(Vector3 from, Vector3 to, float t, AnimationCurve curve)
	{
		to.x = ClosestRotation(from.x, to.x);
		to.y = ClosestRotation(from.y, to.y);
		to.z = ClosestRotation(from.z, to.z);
		
		float ease = curve.Evaluate(t);
		
		return new Vector3(
			from.x + (to.x - from.x) * ease,
			from.y + (to.y - from.y) * ease,
			from.z + (to.z - from.z) * ease
		);
	}
	
	static float ClosestRotation(float from, float to)
	{
		// The candidates are to, to-360 and to+360. For example, with from 350 and to 10, the
		// distances are 340, 700 and 20, so 370 is returned.
		float leftRight = (360.00f - to) * -1.00f;
		float rightLeft = 360.00f + to;

		if (Mathf.Abs(to - from) < Mathf.Abs(leftRight - from) && Mathf.Abs(to - from) < Mathf.Abs(rightLeft - from))
			return to;
		else if (Mathf.Abs(leftRight - from) < Mathf.Abs(rightLeft - from))
			return leftRight;
		else
			return rightLeft;
	}
}
