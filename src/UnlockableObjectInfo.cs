/*
 * Shop-backed unlockable whose properties read the ShopItem set by Load or Reload, with ownership
 * and selection kept in stats. An item is locked while its received stat is zero or less, and
 * affordable when the spent-token stat covers Price. It is currently used when the stat named
 * statPrefix plus ownerID holds its sid's StableHashCode.
 */
using UnityEngine;

public class UnlockableObjectInfo : InteractableObjectInfo 
{
    [Beebyte.Obfuscator.Skip]
    public enum QualityType
    {
        Normal,
        Epic
    }

    [Beebyte.Obfuscator.Skip]
    public enum SocketType
    {
        Weapon,
        Shield,
        None
    }
    
    [Beebyte.Obfuscator.Skip]
    public enum StatusType
    {
        UnavailableForPurchase,
        AvailableForPurchase,
        Purchased,
        Selected
    }

    public Vector3 uiPosition;
    public Vector3 uiRotation;
    public Vector3 uiScale;
    public string sid;
    public string ownerID;
    public string statPrefix;
    public ObjectMaterial.MaterialTypes material;
    public GameObject listItem;
    public ShopItem shopItem;
    public SocketType socketType = SocketType.None;
    public QualityType qualityType;
    public bool eventItem;

    public string DisplayName { get { return shopItem.name; } }
    public string Description { get { return shopItem.description; } }
    /// <summary>
    /// A promotion on the shop item's ID swaps in the promo price.
    /// </summary>
    public int Price
    {
        get
        {
            if(PromotionManager.Instance.HasPromotion(shopItem.id))
            {
                return shopItem.promoPrice;
            }
            return shopItem.price;
        }
    }

    public void Load(ShopItem item)
    {
        shopItem = item;
    }

    public void Reload()
    {
        shopItem = ShopManager.Instance.GetItem(sid);
    }

    public bool IsLocked
    {
        get { return StatsManager.GetStat(GetStatId()) <= 0; }
    }

    public override string GetStatId()
    {
        return shopItem.receivedStat;
    }

    public string IconId
    {
        get
        {
            return shopItem.iconId;
        }
    }

    public string TokenName
    {
        get
        {
            return shopItem.spentStat;
        }
    }

    public GameObject TokenObject
    {
        get
        {
            return RewardManager.Instance.GetTokenForHero(sid);
        }
    }

    /// <summary>
    /// For example, statPrefix CurrentWeapon and ownerID Hero give the stat name CurrentWeaponHero.
    /// </summary>
    string StatForCurrentlyUsed
    {
        get
        {
            return string.Format("{0}{1}", statPrefix, ownerID);
        }
    }

    public virtual string UnlockCostLabel
    {
        get
        {
            // A price of zero shows the localized free label instead of 0.
            if (Price != 0)
                return Price.ToString();
            else
                return Localization.Get("FREE_KEY");
        }
    }

    /// <summary>
    /// Stores the hash, not the sid string; IsCurrentlyUsed compares against the same hash.
    /// </summary>
    public void SetAsCurrentlyUsed()
    {
        StatsManager.SetStat(StatForCurrentlyUsed, sid.StableHashCode());
    }

    public int CurrentlyUsed
    {
        get
        {
            return StatsManager.GetStat(StatForCurrentlyUsed);
        }
    }

    public bool IsCurrentlyUsed
    {
        get
        {
            return CurrentlyUsed == sid.StableHashCode();
        }
    }

    public bool IsAffordable
    {
        get{ return Price <= StatsManager.GetStat(TokenName); }
    }

    /// <summary>
    /// A locked item reports AvailableForPurchase whatever tokens the player has. An unlocked item
    /// is Selected when in use, otherwise Purchased, and UnavailableForPurchase is never returned
    /// here.
    /// </summary>
    public virtual StatusType Status
    {
        get
        {
            if (IsLocked)
            {
                return StatusType.AvailableForPurchase;
            }
            else
            {
                if (IsCurrentlyUsed)
                    return StatusType.Selected;
                else
                    return StatusType.Purchased;
            }
        }
    }

}
