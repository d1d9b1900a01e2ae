// Small working replacement of the UI widget kit (NGUI widgets, atlas, draw call), written from its callers.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int width = 100, height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }

	/// <summary>Corners (x0, y0, x1, y1) in local space, placed by the pivot.</summary>
	public Vector4 drawingDimensions
	{
		get
		{
			float x0 = -((int)pivot % 3) * 0.5f * width, y0 = -(1f - (int)pivot / 3 * 0.5f) * height;
			return new Vector4(x0, y0, x0 + width, y0 + height);
		}
	}

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>There are no textures to measure here, so the size stays as it is.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	/// <summary>The part of the texture shown, in 0..1 texture coordinates.</summary>
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UISpriteData
{
	public string name;
	public int borderLeft, borderRight, borderTop, borderBottom;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;

	// The game's copy of the kit had these two for its atlas editor tool.
	public void SetPaddingToZero() { paddingLeft = paddingRight = paddingTop = paddingBottom = 0; }

	public void CopyBorderAndPaddingFrom(UISpriteData sd)
	{
		borderLeft = sd.borderLeft; borderRight = sd.borderRight; borderTop = sd.borderTop; borderBottom = sd.borderBottom;
		paddingLeft = sd.paddingLeft; paddingRight = sd.paddingRight; paddingTop = sd.paddingTop; paddingBottom = sd.paddingBottom;
	}
}

public class UIAtlas : MonoBehaviour
{
	List<UISpriteData> mSprites = new List<UISpriteData>();
	public UIAtlas replacement;

	public List<UISpriteData> spriteList { get { return replacement != null ? replacement.spriteList : mSprites; } }

	public UISpriteData GetSprite(string name)
	{
		foreach (var s in spriteList) if (s.name == name) return s;
		return null;
	}
}

public class UIDrawCall
{
	public enum Clipping { None, AlphaClip }
}
