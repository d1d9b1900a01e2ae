/*
 * Holds inspector data only, with no behaviour: a prop name, count, spacing, z offset, and
 * per-object heights and angles.
 */
using UnityEngine;

public class ObjectSource : MonoBehaviour
{
	public string propName;
	public int objectCount;
	public float distanceBetweenObjects;
	public float offsetZ = 0.0f;
	
	public float[] heights;
	public float[] angles;
}
