/*
 * Stores a cell's place on a cylinder; FromID turns a cell ID into an angle in 60° steps and a
 * fraction along the chunk.
 */
using UnityEngine;

public class CylinderCoord : MonoBehaviour
{
	public float _length01;
	public float _angleEuler;
	public int _cellID;

	public float[] _height;
	public float[] _angles;

	public void FromID(int cellID,  int chunkLength)
	{
		_cellID = cellID;

		// Example: cellID 16 with chunkLength 4 gives 16%7 = 2, so 120°, and integer 16/7 = 2, so
		// length 0.5.
		_angleEuler = (cellID % 7) * 60f;
		_length01 = (cellID / 7) / (float)chunkLength;
	}

	public int Length
	{
		get
		{
			return _height.Length;
		}
	}
}
