// Small working replacement of the UI widget kit (NGUITools, NGUIMath), written from its callers.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab as a child of parent, at its origin with unit scale.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Destroys obj; a GameObject leaves its parent at once.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }

	public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { if (go) go.SetActive(state); }
}

public static class NGUIMath
{
	/// <summary>val held to 0 .. max-1.</summary>
	public static int ClampIndex(int val, int max) { return val < 0 ? 0 : (val < max ? val : max - 1); }

	/// <summary>Area (x0, y0, x1, y1) of the active widgets under of, in root's local space (scale and position, no rotation).</summary>
	internal static Vector4 Bounds(Transform root, Transform of)
	{
		bool any = false;
		Vector4 r = new Vector4(0f, 0f, 0f, 0f);
		foreach (UIWidget w in of.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector4 d = w.drawingDimensions;
			Vector3 a = new Vector3(d.x, d.y, 0f), b = new Vector3(d.z, d.w, 0f);
			for (Transform t = w.transform; t != null && t != root; t = t.parent)
			{
				a = Vector3.Scale(a, t.localScale) + t.localPosition;
				b = Vector3.Scale(b, t.localScale) + t.localPosition;
			}
			float x0 = Mathf.Min(a.x, b.x), y0 = Mathf.Min(a.y, b.y), x1 = Mathf.Max(a.x, b.x), y1 = Mathf.Max(a.y, b.y);
			r = any ? new Vector4(Mathf.Min(r.x, x0), Mathf.Min(r.y, y0), Mathf.Max(r.z, x1), Mathf.Max(r.w, y1)) : new Vector4(x0, y0, x1, y1);
			any = true;
		}
		return r;
	}
}
