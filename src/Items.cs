/*
 * Holds two plain data types. RewardObject pairs an amount, texture and name. ShopItem carries a
 * shop entry read from XML attributes, plus runtime fields that are not serialized: localized
 * price text, currency code and promotion price, amount and type.
 */
using UnityEngine;
using System.Xml.Serialization;
using Beebyte.Obfuscator;

public class RewardObject
{
	public int amount;
	public Texture pic;
	public string name;
}

[Skip]
public class ShopItem
{
    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public string name;
    [XmlAttribute]
    public string category;
    [XmlAttribute]
    public int amount;
    [XmlAttribute]
    public int price;
    [XmlAttribute]
    public string receivedStat;
    [XmlAttribute]
    public string spentStat;
    [XmlAttribute]
    public string iconId;
    [XmlAttribute]
    public string description;
    [XmlIgnore]
    public string localizedPrice;
    [XmlIgnore]
    public string localizedSymbol;
    [XmlIgnore]
    public int promoPrice;
    [XmlIgnore]
    public int promoAmount;
    /// <summary>
    /// Null unless a promotion type is set.
    /// </summary>
    [XmlIgnore]
    public PromotionItem.PromotionItemType? promoType;
    /// <summary>
    /// Defaults to an empty string rather than null.
    /// </summary>
    [XmlIgnore]
    public string currencyCode = string.Empty;

    public ShopItem()
    {

    }
}
