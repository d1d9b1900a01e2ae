/*
 * Shows a shop item's price on two labels. When clicked, it buys that item, runs the chest
 * controller's Action and hides itself.
 */
using UnityEngine;

public class BuyAnotherChestButton : MonoBehaviour
{
    public string itemID;
    public UILabel cost;
    public UILabel cost2;
    public ChestRewardController chestController;

    public void SetValues(string id)
    {
        var item = ShopManager.Instance.GetItem(id);

        var price = "";

        // A promo price of 0 means no promotion, so the regular price is shown; e.g. price 50 with
        // promoPrice 30 shows 30.
        if (item.promoPrice != 0)
        {
            price = item.promoPrice.ToString();
        }
        else
        {
            price = item.price.ToString();
        }

        cost.text = price;
        cost2.text = price;
        itemID = id;
    }

    private void OnClick()
    {
        var success = ShopManager.Instance.PurchaseItemSuccessful(itemID);

        // On a failed purchase the button stays visible and nothing else happens.
        if(success)
        {
            chestController.Action();
            gameObject.SetActive(false);
        }
    }
}
