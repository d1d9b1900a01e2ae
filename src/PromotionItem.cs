/*
 * Links a shop item to a promotion with a promo price, amount and type, the type kept as a string.
 * IsLocked looks up the shop item's received stat for character-selection items. HasBeenUsed reads
 * a stored code under the item id.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using Beebyte.Obfuscator;

[Skip]
public class PromotionItem
{
    private const string CATEGORY_CHARSELECT = "characterSelection";
    public enum PromotionItemType { Gift, ByAmount, ByPrice}
    public enum PromotionItemState { Unseen, Seen, Used }
    [XmlAttribute]
    public string promoID;
    [XmlAttribute]
    public string itemID;
    [XmlAttribute]
    public int promoAmount;
    [XmlAttribute]
    public int promoPrice;
    [XmlAttribute]
    public string category;
    [XmlAttribute]
    public string subcategory;
    [XmlAttribute]
    public string promoType;

    public PromotionItem()
    {

    }

    public string ID
    {
        get { return itemID; }
    }

    public string PromoID
    {
        get { return promoID; }
    }

    public bool IsLocked
    {
        get
        {
            // Any category other than characterSelection counts as locked. A characterSelection
            // item counts as locked only while its received stat is 0, so owning one unlocks it.
            return category.Equals(CATEGORY_CHARSELECT) && StatsManager.GetStat(ShopManager.Instance.GetItem(itemID).receivedStat) == 0
            || !category.Equals(CATEGORY_CHARSELECT);
        }
    }

    public bool HasBeenUsed
    {
        // Stored code 2 is the position of Used in PromotionItemState (Unseen 0, Seen 1, Used 2).
        get { return ObscuredPrefs.GetInt(ID) == 2; }
    }
}
