/*
 * Passes a click on this object to the linked row's Buy.
 */
using UnityEngine;

public class BuyIAPItem : MonoBehaviour {
	public BuyCoinItemUI buyCoinScript;

	void OnClick () {
		buyCoinScript.Buy();
	}
}
