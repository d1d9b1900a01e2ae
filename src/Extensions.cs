/*
 * Helpers for strings and Unity vectors. StableHashCode gives a string hash that is the same in
 * every run. The vector routines take operands by ref and write results through out parameters.
 * Length, Distance, Normalize, Reflect and Project are built on Dot and LengthSquared.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class Extensions
{
	/// <summary>
	/// The same hash of a string in every run, as the game's saved stats and chunk maps hold it
	/// (StatsManager resets CurrentHero to this hash of "SI_SVEN"); the runtime's own string hash
	/// changes from one process to the next.
	/// </summary>
	public static int StableHashCode(this string s)
	{
		int hash = 0;
		// Multiplies by 31 and adds each UTF-16 char, wrapping on overflow in the default
		// unchecked context; for "ab", 97 * 31 + 98 = 3105. A null string throws.
		for (int i = 0; i < s.Length; i++)
			hash = hash * 31 + s[i];
		return hash;
	}

	public static void Add(ref Vector3 v1, ref Vector3 v2, out Vector3 result)
	{
		result.x = v1.x + v2.x;
		result.y = v1.y + v2.y;
		result.z = v1.z + v2.z;
	}

	public static void Subtract(ref Vector3 v1, ref Vector3 v2, out Vector3 result)
	{
		result.x = v1.x - v2.x;
		result.y = v1.y - v2.y;
		result.z = v1.z - v2.z;
	}

	public static void Negate(ref Vector3 v)
	{
		v.x = -v.x;
		v.y = -v.y;
		v.z = -v.z;
	}

	public static void Multiply(ref Vector3 v1, ref Vector3 v2, out Vector3 result)
	{
		result.x = v1.x * v2.x;
		result.y = v1.y * v2.y;
		result.z = v1.z * v2.z;
	}

	public static void Multiply(ref Vector3 v, ref float scalar, out Vector3 result)
	{
		result.x = v.x * scalar;
		result.y = v.y * scalar;
		result.z = v.z * scalar;
	}

	public static void Divide(ref Vector3 v1, ref Vector3 v2, out Vector3 result)
	{
		result.x = v1.x / v2.x;
		result.y = v1.y / v2.y;
		result.z = v1.z / v2.z;
	}

	/// <summary>
	/// A zero-length vector ends up with NaN components, since 0 / 0 is NaN.
	/// </summary>
	public static void Normalize(ref Vector3 v)
	{
		float length = default(float);
		Length(ref v, out length);
		v.x /= length;
		v.y /= length;
		v.z /= length;
	}

	public static void Dot(ref Vector3 v1, ref Vector3 v2, out float result)
	{
		result = v1.x * v2.x + v1.y * v2.y + v1.z * v2.z;
	}

	/// <summary>
	/// result must not be the same variable as v1 or v2, because later components read x, y and z
	/// of the inputs after earlier ones are written.
	/// </summary>
	public static void Cross(ref Vector3 v1, ref Vector3 v2, out Vector3 result)
	{
		result.x = v1.y * v2.z - v2.y * v1.z;
		result.y = -v1.x * v2.z + v2.x * v1.z;
		result.z = v1.x * v2.y - v2.x * v1.y;
	}

	public static void LengthSquared(ref Vector3 v, out float result)
	{
		result = v.x * v.x + v.y * v.y + v.z * v.z;
	}

	public static void Length(ref Vector3 v, out float result)
	{
		LengthSquared(ref v, out result);
		result = (float)Math.Sqrt(result);
	}

	public static void Lerp(ref Vector3 v1, ref Vector3 v2, ref float amount, out Vector3 result)
	{
		result.x = MathHelper.Lerp(v1.x, v2.x, amount);
		result.y = MathHelper.Lerp(v1.y, v2.y, amount);
		result.z = MathHelper.Lerp(v1.z, v2.z, amount);
	}

	public static void DistanceSquared(ref Vector3 v1, ref Vector3 v2, out float result)
	{
		result = (v1.x - v2.x) * (v1.x - v2.x) + (v1.y - v2.y) * (v1.y - v2.y) + (v1.z - v2.z) * (v1.z - v2.z);
	}

	public static void Distance(ref Vector3 v1, ref Vector3 v2, out float result)
	{
		DistanceSquared(ref v1, ref v2, out result);
		result = (float)Math.Sqrt(result);
	}

	/// <summary>
	/// Mirrors v across the plane with normal n as v - 2(v·n)n, which is a true reflection only
	/// when n has unit length; v = (1, -1, 0) with n = (0, 1, 0) gives dot -1 and (1, 1, 0).
	/// </summary>
	public static void Reflect(ref Vector3 v, ref Vector3 n, out Vector3 result)
	{
		float dotProduct;
		Dot(ref v, ref n, out dotProduct);
		result.x = v.x - 2f * n.x * dotProduct;
		result.y = v.y - 2f * n.y * dotProduct;
		result.z = v.z - 2f * n.z * dotProduct;
	}

	/// <summary>
	/// Scales n by (v·n)/(n·n), so n need not be unit length, and an n with squared length under
	/// 1e-6 gives zero; v = (3, 4, 0) with n = (2, 0, 0) gives 6 / 4 = 1.5 and (3, 0, 0).
	/// </summary>
	public static void Project(ref Vector3 v, ref Vector3 n, out Vector3 result)
	{
		float lengthSquared = default(float);
		Dot(ref n, ref n, out lengthSquared);
		if (lengthSquared < 1E-06f)
		{
			result = Vector3.zero;
			return;
		}
		float scale = default(float);
		Dot(ref v, ref n, out scale);
		scale /= lengthSquared;
		Multiply(ref n, ref scale, out result);
	}

	/// <summary>
	/// Rotates v with t = 2(q.xyz × v) and v + w·t + q.xyz × t, which is a true rotation only for a
	/// unit quaternion.
	/// </summary>
	public static void Transform(ref Vector3 v, ref Quaternion q, out Vector3 result)
	{
		float tx = 2f * (q.y * v.z - q.z * v.y);
		float ty = 2f * (q.z * v.x - q.x * v.z);
		float tz = 2f * (q.x * v.y - q.y * v.x);
		result.x = v.x + tx * q.w + q.y * tz - q.z * ty;
		result.y = v.y + ty * q.w + q.z * tx - q.x * tz;
		result.z = v.z + tz * q.w + q.x * ty - q.y * tx;
	}
}
