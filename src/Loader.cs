/*
 * On awake, loads every GameObject asset under each Resources path in loadPaths and instantiates
 * it as a child of this object, at the loader's position.
 */
using UnityEngine;

public class Loader : MonoBehaviour {

	public string[] loadPaths;
	
	void Awake()
	{
		for (int i = 0; i < this.loadPaths.Length; i++)
		{
			Object[] objects = Resources.LoadAll(this.loadPaths[i], typeof(GameObject));
			for (int j = 0; j < objects.Length; j++)
			{
				InstantiateAsset(objects[j]);
			}
		}
	}

	public void InstantiateAsset(Object asset)
	{
		GameObject node = Instantiate(asset, transform.position, Quaternion.identity) as GameObject;
		// Reusing the asset name drops the "(Clone)" suffix Unity adds to instances.
		node.name = asset.name;
		node.transform.parent = this.transform;
	}
}
