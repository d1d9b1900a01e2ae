/*
 * Forwards a click to the linked UnlockInfo component's ButtonClicked.
 */
using UnityEngine;

public class BuyGearItem : MonoBehaviour
{
	#region Properties

	public UnlockInfo unlockInfoComponent;

	#endregion

	#region Methods

	private void OnClick()
	{
		unlockInfoComponent.ButtonClicked();
	}

	#endregion
}
