/*
 * On click, plays the shop-buy sound and asks ShopManager to purchase the linked pack by its ID.
 */
using UnityEngine;

public class BuyIAPPack : MonoBehaviour
{
	#region Properties

	public IAPPackInfo packInfo;
	public GameObject panel;

	#endregion

	#region Methods

	private void OnClick()
	{
		AudioManager.instance.PlayShopitemBuy();
		var success = ShopManager.Instance.PurchaseItemSuccessful(packInfo.ID);
	}

	#endregion
}
