// Small working replacement of the UI widget kit (NGUI panel, scroll view, drag and anchor parts), written from its callers.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	/// <summary>Clip area: centre (x, y) and size (z, w).</summary>
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);

	/// <summary>Moves the target so its widgets lie inside the clip area (a larger content keeps the area covered).</summary>
	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		if (clipping == UIDrawCall.Clipping.None) return false;
		Vector4 b = NGUIMath.Bounds(transform, target), c = baseClipRegion;
		float ax0 = c.x - c.z / 2f, ax1 = c.x + c.z / 2f, ay0 = c.y - c.w / 2f, ay1 = c.y + c.w / 2f;
		float dx = b.z - b.x - (ax1 - ax0), dy = b.w - b.y - (ay1 - ay0);
		if (dx > 0f) { ax0 -= dx; ax1 += dx; }
		if (dy > 0f) { ay0 -= dy; ay1 += dy; }
		Vector3 o = Vector3.zero;
		if (b.x < ax0) o.x = ax0 - b.x; else if (b.z > ax1) o.x = ax1 - b.z;
		if (b.y < ay0) o.y = ay0 - b.y; else if (b.w > ay1) o.y = ay1 - b.w;
		if (o.sqrMagnitude < 0.0001f) return false;
		if (immediate) target.localPosition += o;
		else SpringPosition.Begin(target.gameObject, target.localPosition + o, 13f);
		return true;
	}
}

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIViewport : MonoBehaviour
{
	public float fullSize = 1f;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset = Vector2.zero;
}
