/*
 * Forwards a click on this object to the linked UnlockInfoPopup's ButtonClicked.
 */
using UnityEngine;

public class BuyCharacterPopup : MonoBehaviour {

	public UnlockInfoPopup unlockInfoComponent;

	void OnClick()
	{
		unlockInfoComponent.ButtonClicked();
	}
}
