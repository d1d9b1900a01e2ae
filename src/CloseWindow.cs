using UnityEngine;
using Beebyte.Obfuscator;

public class CloseWindow : MonoBehaviour
{
	void OnClick()
	{
		// Hides the parent window, so this button must sit directly under it.
		transform.parent.gameObject.SetActive (false);
	}
}
