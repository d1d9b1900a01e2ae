using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ForceLayerToScreenshot : MonoBehaviour
{
	public string LayerToForceTo;

	void OnEnable()
	{
		SetLayer(this.transform, LayerMask.NameToLayer(LayerToForceTo));
	}

	/// <summary>
	/// Iterative depth-first walk with an explicit stack, so deep hierarchies set every
	/// descendant's layer without recursion.
	/// </summary>
	public static void SetLayer(Transform root, int layer)
	{
		var children = new Stack<Transform>();
		children.Push(root);
		while (children.Count > 0)
		{
			var currentChild = children.Pop();
			currentChild.gameObject.layer = layer;
			foreach (Transform child in currentChild)
				children.Push(child);
		}
	}

}
