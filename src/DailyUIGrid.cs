/*
 * Lays out an NGUI grid's children like the base UIGrid, but shifts every cell by gridOffset.
 * Children fill a line of maxPerLine cells along x for horizontal arrangement (along y otherwise)
 * before wrapping, and each keeps its own z depth. With sorted set, the children are collected and
 * ordered by Sort first; otherwise they are placed in hierarchy order.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyUIGrid : UIGrid 
{
	public Vector3 gridOffset = Vector3.zero;

	public override void Reposition ()
	{
		// If we haven't been initialized yet, remember this function call
		// so it gets to be executed inside the Update() function, preventing
		// NGUI from performing the same arrangement multiple times per frame.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}
		
		if (!mInitDone) Init();
		mReposition = false;
		
		Transform myTrans = transform;
		int x = 0, y = 0;
		
		if (sorted)
		{
			List<Transform> list = new List<Transform>();
			
			for (int i = 0; i < myTrans.childCount; ++i)
			{
				Transform t = myTrans.GetChild(i);
				if (t)
				{
					
					if (!hideInactive || NGUITools.GetActive(t.gameObject))
						list.Add(t);
				}
			}
			
			Sort(list);
			
			for (int i = 0, imax = list.Count; i < imax; ++i)
			{
				Transform t = list[i];

				
				if (!NGUITools.GetActive(t.gameObject) && hideInactive)
					continue;
				
				float depth = t.localPosition.z;
				Vector3 pos = (arrangement == Arrangement.Horizontal) ?
					new Vector3(cellWidth * x, cellHeight * y, depth) :
						new Vector3(cellWidth * y, cellHeight * x, depth);
				
				pos += gridOffset;
				
				if (animateSmoothly && Application.isPlaying)
				{
					// In play mode the child springs to its slot instead of snapping there, and
					// the scroll view updates as it moves.
					SpringPosition.Begin(t.gameObject, pos, 15f).updateScrollView = true;
				}
				else t.localPosition = pos;
				
				// A maxPerLine of 0 never wraps. With maxPerLine 3 and horizontal arrangement, the
				// fourth child lands at x 0, y cellHeight, plus gridOffset.
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					++y;
				}
			}
		}
		else
		{
			for (int i = 0; i < myTrans.childCount; ++i)
			{
				Transform t = myTrans.GetChild(i);
				
				if (!NGUITools.GetActive(t.gameObject) && hideInactive)
					continue;
				
				float depth = t.localPosition.z;
				Vector3 pos = (arrangement == Arrangement.Horizontal) ?
					new Vector3(cellWidth * x, cellHeight * y, depth) :
						new Vector3(cellWidth * y, cellHeight * x, depth);
				
				pos += gridOffset;
				
				if (animateSmoothly && Application.isPlaying)
				{
					SpringPosition.Begin(t.gameObject, pos, 15f).updateScrollView = true;
				}
				else t.localPosition = pos;
				
				if (++x >= maxPerLine && maxPerLine > 0)
				{
					x = 0;
					++y;
				}
			}
		}

		if (keepWithinPanel && mPanel != null) 
		{
			mPanel.ConstrainTargetToBounds(myTrans, true);
		}
		
		if (onReposition != null) onReposition();
	}
}
