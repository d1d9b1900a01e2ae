/*
 * Holds the references for one purchasable shop row. Buy plays the purchase sound and reports
 * shopItem's id to ShopManager as a successful purchase. Lock swaps the buy button for its locked
 * twin.
 */
using UnityEngine;

public class BuyCoinItemUI : MonoBehaviour {
	public UILabel title;
	public UILabel price;
	public UILabel description;
	public UILabel symbol;
	public ShopItem shopItem;
	public UISprite icon;
	public UIDragCamera dragCameraScript;
	public GameObject buyButton;
    public GameObject buyButtonLocked;
	public ShopItemClickBehaviour clickBehaviour;
	[HideInInspector]
	public string id;
	public UILabel amountReceived;


    public void Buy () {
		AudioManager.instance.PlayShopitemBuy();
		ShopManager.Instance.PurchaseItemSuccessful(shopItem.id);
    }

    public virtual void Lock () {
        buyButton.SetActive(false);
        buyButtonLocked.SetActive(true);
    }
}
