/*
 * Speeds game time up 33 times on awake. GetCount records the MeshFilter count under each object
 * in gos and the number of loaded meshes, logging every mesh name.
 */
using UnityEngine;

public class MemoryLeakDetector : MonoBehaviour
{
	static MemoryLeakDetector instance = null;
	
	public GameObject[] gos;
	public int[] count;
	public Mesh[] meshes;

	public static MemoryLeakDetector Instance()
	{
		return instance;
	}
	
	// Use this for initialization
	void Awake()
	{
		instance = this;
		Time.timeScale = 33f;
	}

	public void GetCount()
	{
		for (int i = 0; i < gos.Length; i++)
		{
			count[i] = gos[i].GetComponentsInChildren<MeshFilter>().Length;
		}

		this.meshes = FindObjectsOfType<Mesh>();
		// count needs at least 21 entries and at least as many as gos.
		count[20] = this.meshes.Length;
		foreach (Mesh m in this.meshes)
		{
			Debug.Log(m.name);
		}
		Debug.Log("===============================");
	}
}
