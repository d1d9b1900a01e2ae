/*
 * Passes a click on this object to the linked ShopItemUI's BuyItem.
 */
using UnityEngine;

public class BuyItem : MonoBehaviour {
	public ShopItemUI shopItemScript;

	void OnClick () {
		shopItemScript.BuyItem();
	}
}
