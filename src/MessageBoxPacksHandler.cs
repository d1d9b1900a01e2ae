using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Message box shown when the player lacks gems or runes: it offers the store packs that cover
/// amountNeeded, or every pack when none covers it alone. A pack shows the amount that its purchase
/// gives.
/// </summary>
public class MessageBoxPacksHandler : MonoBehaviour
{
    public int amountNeeded;
    public IAPPackInfo[] packs;

    public void ShowGemPacks()
    {
        ShowPacks(ShopManager.CATEGORY_SOULGEMS_ANDROID);
    }

    public void ShowRunePacks()
    {
        ShowPacks(ShopManager.CATEGORY_RUNES_ANDROID);
    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    void ShowPacks(string category)
    {
        ShopManager shop = ShopManager.Instance;
        List<ShopItem> items = shop.GetItemsByCategory(category);
        List<ShopItem> covering = items.FindAll(x => x.amount >= amountNeeded);
        if (covering.Count > 0)
        {
            items = covering;
        }
        items.Sort((a, b) => a.amount.CompareTo(b.amount));

        gameObject.SetActive(true);
        string offer = string.Empty;
        for (int i = 0; i < packs.Length; i++)
        {
            packs[i].gameObject.SetActive(i < items.Count);
            if (i < items.Count)
            {
                ShopItem item = items[i];
                packs[i].ID = item.id;
                packs[i].amount.text = item.amount.ToString();
                packs[i].price.text = item.localizedPrice;
                // An empty currency code falls back to USD, as in the shop.
                packs[i].currencyCode.text = item.currencyCode == string.Empty ? "USD" : item.currencyCode.ToUpper();
                packs[i].icon.spriteName = item.iconId;
                offer += " " + item.id + " (" + packs[i].amount.text + ")";
            }
        }
        Debug.Log(amountNeeded + " missing; packs:" + (offer == string.Empty ? " none" : offer));
    }
}
