using UnityEngine;
using Beebyte.Obfuscator;

public class GlowingLabel : MonoBehaviour {

	public Transform holder;
	public UILabel textLabel;
	public string text;
	public GameObject prefab;
	public int size = 50;
	public UIGrid grid;
	public float xSpacing = 1.0f;
	public int maxChars = 666;
	public float maxCharFactor = 0.99f;

	public Color textColor = Color.white;
	public Color glowColor = Color.white;

	/// <summary>
	/// Public entry that rebuilds the per-letter glyphs from the current text and settings.
	/// </summary>
	public void RefreshLabel() {
		this.OnEnable ();
	}

	[ContextMenu ("Show Label")]
	void OnEnable() { // called when the GameObject is turned on and enabled
		DeleteCurrent ();

		char[] arr;
		// An empty text field falls back to the label's text, so the component can mirror an
		// existing UILabel.
		if (text.Length > 0) {
			arr = text.ToCharArray ();
		} else {
			arr = textLabel.text.ToCharArray ();
		}

		foreach (char c in arr) {
			GameObject tmp = Instantiate (prefab, Vector3.zero, Quaternion.identity);
			tmp.transform.parent = holder;
			tmp.transform.localScale = Vector3.one;
			UILabel tmpL = tmp.GetComponent<UILabel>();
			tmpL.text = c.ToString();
			tmpL.fontSize = size;
			tmpL.color = textColor;
			if (!c.Equals(' ')) {
				tmp.transform.GetChild(0).GetComponent<UISprite>().color = glowColor;
			} else {
				// Spaces keep their cell for spacing but hide the glow sprite, which is assumed to
				// be child 0 of the prefab.
				tmp.transform.GetChild(0).gameObject.SetActive(false);
			}
		}

		// Each character over maxChars shrinks the holder geometrically, e.g. 3 extra at 0.99
		// gives 0.99^3 ≈ 0.970.
		int diff = arr.Length - maxChars;
		if (diff > 0) {
			holder.localScale = Vector3.one * Mathf.Pow(maxCharFactor, diff);
		} else {
			holder.localScale = Vector3.one;
		}
		// Shifts left by the scaled total width over 2.3 to roughly center the row.
		holder.localPosition = new Vector3( -(arr.Length*size*xSpacing*holder.localScale.x)/2.3f,0,0 );
		grid.cellWidth = size*xSpacing;
		grid.Reposition ();
	}

	[ContextMenu ("Destroy Err'thing")]
	public void DeleteCurrent() {
		// Iterates backwards because DestroyImmediate removes children at once and would shift
		// forward indices.
		for (int i = holder.childCount - 1; i >= 0; i--) {
			DestroyImmediate( holder.GetChild(i).gameObject );
		}
	}

}
