// Small working replacement of the UI widget kit (NGUI grid and table layouts), written from its callers.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public delegate void OnReposition();

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool animateSmoothly = false, hideInactive = true, sorted = false, keepWithinPanel = false;
	public OnReposition onReposition;

	protected bool mReposition = false, mInitDone = false;
	protected UIPanel mPanel;

	/// <summary>Lays the children out again at the next Update.</summary>
	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected virtual void Init()
	{
		mInitDone = true;
		for (Transform t = transform; t != null && mPanel == null; t = t.parent) mPanel = t.GetComponent<UIPanel>();
	}

	protected virtual void Start()
	{
		if (!mInitDone) Init();
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	protected virtual void Sort(List<Transform> list)
	{
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
	}

	/// <summary>Puts each (active) child in its cell, maxPerLine cells to a line (0: one line).</summary>
	public virtual void Reposition()
	{
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this)) { mReposition = true; return; }
		if (!mInitDone) Init();
		mReposition = false;
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (t && (!hideInactive || NGUITools.GetActive(t.gameObject))) list.Add(t);
		}
		if (sorted) Sort(list);
		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			Vector3 pos = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z) :
				new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
			if (animateSmoothly && Application.isPlaying) SpringPosition.Begin(t.gameObject, pos, 15f).updateScrollView = true;
			else t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (keepWithinPanel && mPanel != null) mPanel.ConstrainTargetToBounds(transform, true);
		if (onReposition != null) onReposition();
	}
}

public class UITable : MonoBehaviour
{
	public int columns = 1;
	public Vector2 padding = Vector2.zero;

	/// <summary>Stacks the active children by the size of their widgets, columns to a row (0: one row).</summary>
	public virtual void Reposition()
	{
		var list = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			// This stub always skips inactive children, while NGUI's UITable keeps them when its
			// hideInactive switch is off.
			if (t && NGUITools.GetActive(t.gameObject)) list.Add(t);
		}
		int cols = columns > 0 ? columns : Mathf.Max(1, list.Count);
		var b = list.ConvertAll(t => NGUIMath.Bounds(t, t));
		var cw = new float[cols];
		var rh = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; ++i)
		{
			cw[i % cols] = Mathf.Max(cw[i % cols], b[i].z - b[i].x);
			rh[i / cols] = Mathf.Max(rh[i / cols], b[i].w - b[i].y);
		}
		float x = 0f, y = 0f;
		for (int i = 0; i < list.Count; ++i)
		{
			int c = i % cols;
			// Rows always run downward from the table's origin here, while NGUI's UITable can also
			// stack them upward through its direction setting.
			if (c == 0) { x = 0f; if (i > 0) y -= rh[i / cols - 1] + padding.y * 2f; }
			Vector3 s = list[i].localScale;
			list[i].localPosition = new Vector3(x + padding.x - b[i].x * s.x, y - padding.y - b[i].w * s.y, list[i].localPosition.z);
			x += cw[c] + padding.x * 2f;
		}
	}
}
