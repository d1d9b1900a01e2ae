/*
 * Loads shop items from XML into a dictionary keyed by id and maps each category string to a
 * purchase handler. PurchaseItemSuccessful finds the item, runs its category's handler and
 * refreshes the UI for the current game state. Currency handlers use HandleGenericPurchase, which
 * checks the balance against the promotion-aware price and moves stats through BuyStat. IAP and
 * restore handlers hand off to IAPManager, whose callbacks show the restore messages.
 * PromotionManager reads items through GetItem, so this Awake must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

using Beebyte.Obfuscator;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;

public class ShopManager : MonoBehaviour {
	
	/// <summary>
	/// These strings must match the category field in the shop XML; purchaseHandles and
	/// GetItemsByCategory compare against them.
	/// </summary>
	public const string CATEGORY_SOULGEMS_IOS 			= "SOULGEMS_IOS";
	public const string CATEGORY_SOULGEMS_ANDROID 		= "SOULGEMS_ANDROID";
	public const string CATEGORY_RUNES_IOS 				= "RUNES_IOS";
	public const string CATEGORY_RUNES_ANDROID 			= "RUNES_ANDROID";
	public const string CATEGORY_UPGRADE                = "UPGRADE";
	public const string CATEGORY_ITEM                   = "ITEM";
	public const string CATEGORY_WEAPONS                = "WEAPON";
	public const string CATEGORY_SHIELDS                = "SKIN";
	public const string CATEGORY_HEROES					= "HERO";
	public const string CATEGORY_RESTORABLE_IOS 		= "RESTORABLE_IOS";
	public const string CATEGORY_RESTORABLE_ANDROID 	= "RESTORABLE_ANDROID";	

	private const string OUPS_KEY		= "OUPS_KEY";
	private const string NOT_ENOUGH_TOKENS = "NOT_ENOUGH_TOKENS";
	
	private static ShopManager instance;
	private Dictionary<string, ShopItem> shopDictionary;
	private Dictionary<string, PurchaseHandler> purchaseHandles;

	[SkipAttribute] public delegate void LoadedItems(string[] items);
	/// <summary>
	/// The event receives the distinct receivedStat names of all loaded items.
	/// </summary>
	[SkipAttribute] public static event LoadedItems onLoadedItems;

	public static ShopManager Instance { get { return instance; } }
	/// <summary>
	/// Handlers report through success. The IAP handlers never set it, so those purchases return
	/// false because the result arrives later from IAPManager.
	/// </summary>
	private delegate void PurchaseHandler(ShopItem item, ref bool success);

	void Awake () {
		instance = this;
		ShopManager that = this;

		// This local hides the field of the same name; the assignment through that is what stores
		// the map.
		Dictionary<string, PurchaseHandler> purchaseHandles = new Dictionary<string, PurchaseHandler>();
		purchaseHandles.Add(CATEGORY_SOULGEMS_ANDROID, new PurchaseHandler(HandleIAPPurchase));
        purchaseHandles.Add(CATEGORY_SOULGEMS_IOS, new PurchaseHandler(HandleIAPPurchase));
        purchaseHandles.Add(CATEGORY_RUNES_ANDROID, new PurchaseHandler(HandleIAPPurchase));
        purchaseHandles.Add(CATEGORY_RUNES_IOS, new PurchaseHandler(HandleIAPPurchase));
        purchaseHandles.Add(CATEGORY_RESTORABLE_IOS, new PurchaseHandler(HandleRestorableIAPPurchase));
        purchaseHandles.Add(CATEGORY_RESTORABLE_ANDROID, new PurchaseHandler(HandleRestorableIAPPurchase));
		purchaseHandles.Add(CATEGORY_ITEM, new PurchaseHandler(HandleConsumablePurchase));
        purchaseHandles.Add(CATEGORY_UPGRADE, new PurchaseHandler(HandleUpgradePurchase));
		purchaseHandles.Add(CATEGORY_HEROES, new PurchaseHandler(HandleConsumablePurchase) );
		purchaseHandles.Add(CATEGORY_SHIELDS, new PurchaseHandler( HandleSkinPurchase ) );
		purchaseHandles.Add(CATEGORY_WEAPONS, new PurchaseHandler( HandleWeaponPurchase ) );
		that.purchaseHandles = purchaseHandles;
		// LoadItems must come first, because RequestIAPItems reads shopDictionary.
		LoadItems();
        RequestIAPItems();
	}

	[SkipAttribute]
	public void LoadItems() {
		Repository<ShopItem> shopRepo = new Repository<ShopItem>();
		shopRepo.LoadItemsFromFile( "shopItems", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.XML);
		shopDictionary = new Dictionary<string, ShopItem> ();
		for (int i = 0; i < shopRepo.GetItems().Length; i++) 
		{
			// Dictionary.Add throws ArgumentException on a duplicate item id.
			shopDictionary.Add (shopRepo.GetItem(i).id, shopRepo.GetItem(i));
		}
		onLoadedItems( shopRepo.GetItems().Select( x => x.receivedStat).Distinct().ToArray() );

	}

    private void RequestIAPItems()
    {
        IAPManager iapManager = IAPManager.Instance;
        // IAP is initialised before the item list is set and product data is requested; only
        // Android IAP categories are sent.
        iapManager.InitIAP();
        List<ShopItem> iapItems = new List<ShopItem>();
        foreach (string key in shopDictionary.Keys)
        {
			string cat = shopDictionary[key].category;
			if( cat == CATEGORY_RUNES_ANDROID  || cat == CATEGORY_SOULGEMS_ANDROID || cat == CATEGORY_RESTORABLE_ANDROID )
            {
                iapItems.Add(shopDictionary[key]);
            }
        }
        iapManager.SetIAPShopItems(iapItems);
		iapManager.RequestProductData();
    }

	private void BuyStat(string receivedStat, int receivedValue, string spentStat, int spentValue) {
		StatsManager.IncStat (receivedStat, receivedValue);
		StatsManager.IncStat (spentStat, -spentValue);
		// The PURCHASED counter grows only for stats that already exist.
		if (StatsManager.HasStat(receivedStat + "-PURCHASED"))
		{
			StatsManager.IncStat(receivedStat + "-PURCHASED", receivedValue);
		}

		// Check AC stats
		string cStat = string.Format( "{0}{1}", "AC_", receivedStat );
		// This is checked after the increment. With Runes now 150 and AC_Runes 100, a
		// receivedValue of 50 raises AC_Runes to 150; with AC_Runes 200 it stays unchanged.
		if( StatsManager.HasStat( cStat ) && StatsManager.GetStat(receivedStat) > StatsManager.GetStat( cStat ) ) {
			StatsManager.IncStat("AC_" + receivedStat, receivedValue);
		}
	}

    public int GetCurrentAmount(ShopItem item) {
        return PromotionManager.Instance.HasPromotion(item.id) ? PromotionManager.Instance.GetPromoAmount(item.id) : item.amount;
    }

    public int GetCurrentPrice(ShopItem item)
    {
        return PromotionManager.Instance.HasPromotion(item.id) ? PromotionManager.Instance.GetPromoPrice(item.id) : item.price;
    }

	private bool HandleGenericPurchase (ShopItem purchasedItem) {
	
		int price = GetCurrentPrice(purchasedItem);
		int amount = GetCurrentAmount(purchasedItem);
		
		// With a price of 300 and a balance of 250, missing is 50: nothing is spent and the pack
		// prompt shows 50.
		int missing = price - StatsManager.GetStat(purchasedItem.spentStat);
		if(missing <= 0) {
			BuyStat(purchasedItem.receivedStat, amount, purchasedItem.spentStat, price);
			return true;
		}
		else {
            switch (purchasedItem.spentStat)
            {
                case ("Soulgems"):
                    // Only Soulgems and Runes get a pack offer; any other currency gets a plain
                    // not-enough message naming that stat.
                    UIUtil.Instance.ShowPacksMessagebox(UIUtil.TypeOfIAPPacks.GemPacks, Mathf.Abs(missing));
                    break;
                case ("Runes"):
                    UIUtil.Instance.ShowPacksMessagebox(UIUtil.TypeOfIAPPacks.RunePacks, Mathf.Abs(missing));
                    break;
                default:
                    UIUtil.ShowMessageBox(Localization.Get(OUPS_KEY), string.Format(Localization.Get(NOT_ENOUGH_TOKENS), Localization.Get(purchasedItem.spentStat)), MessageBox.MessageBoxButton.okButton, null,null);
                    break;
            }
			AudioManager.instance.PlayErrorSound();	
            return false;
        }
	}

    private void HandleIAPPurchase (ShopItem purchasedItem, ref bool success) {
		int price = GetCurrentPrice(purchasedItem);
		int amount = GetCurrentAmount(purchasedItem);
			IAPManager.Instance.PurchaseProduct(purchasedItem.id);
	}

    private void HandleRestorableIAPPurchase(ShopItem purchasedItem, ref bool success)
    {
        int price = GetCurrentPrice(purchasedItem);
        int amount = GetCurrentAmount(purchasedItem);
        IAPManager.Instance.PurchaseProduct(purchasedItem.id);
        // After the platform reports completion, the restorable item's shop entry is refreshed.
        IAPManager.PurchaseDone += () => { RefreshIAPItem(purchasedItem.id); };
    }

    private void RefreshIAPItem(string itemID)
    {
        IAPManager.PurchaseDone -= () => { RefreshIAPItem(itemID); };
        UIShopManager.Instance.RefreshRestorableItem(itemID);
    }

    private void HandleConsumablePurchase (ShopItem purchasedItem, ref bool success) {
		success = HandleGenericPurchase(purchasedItem);
		if(success) {
			// A gift promotion also clears the item's breadcrumb and redraws its shop entry.
			if(PromotionManager.Instance.HasGiftPromotion(purchasedItem.id)) {
                BreadcrumbManager.Instance.RemoveBreadcrumb(purchasedItem.id);
				UIShopManager.Instance.RefreshShopItem(purchasedItem.id);
			}
						
			// Chest purchases open the chest reward panel.
			if(purchasedItem.receivedStat == "GoldChests" || purchasedItem.receivedStat == "SilverChests") {
                UIUtil.SetPanelActive("ChestRewardPanel", true);
            }
		}

	}

	private void HandleUpgradePurchase (ShopItem purchasedItem, ref bool success) {
		success = HandleGenericPurchase(purchasedItem);
		if(success) {
			AudioManager.instance.PlayUpgradeBuy();
		}
	}

	private void HandleWeaponPurchase (ShopItem purchasedItem, ref bool success) {
		success = HandleGenericPurchase(purchasedItem);
		if(success) {
			// Each unlock raises both the counter and its AC_ counterpart.
			StatsManager.IncStat("UnlockedWeapons", 1);
			StatsManager.IncStat("AC_UnlockedWeapons", 1);
						
			if(PromotionManager.Instance.HasPromotion(purchasedItem.id)) {
				BreadcrumbManager.Instance.RemoveBreadcrumb(purchasedItem.id);
			}
		}

	}
	private void HandleSkinPurchase(ShopItem purchasedItem, ref bool success) {
		success= HandleGenericPurchase(purchasedItem);
		if(success) {
			StatsManager.IncStat("UnlockedSkins", 1);
			StatsManager.IncStat("AC_UnlockedSkins", 1);
						
			if(PromotionManager.Instance.HasPromotion(purchasedItem.id)) {
				BreadcrumbManager.Instance.RemoveBreadcrumb(purchasedItem.id);
			}
		}
	}

	public bool PurchaseItemSuccessful(string sid) {
		bool success = false;
		ShopItem shopItem = GetItem(sid);
		// An unknown sid, or a category with no handler, throws KeyNotFoundException.
		purchaseHandles[shopItem.category]( shopItem, ref success);
		// The UI refresh runs even when the purchase failed; the null checks allow the state to be
		// active before its panel exists.
		if(GameStateManager.Instance.State is ShopState) {
				if (UIShopManager.Instance != null)
						UIShopManager.Instance.CountDownGems ();
		}
		else if(GameStateManager.Instance.State is HeroesState) {
			if ( CharacterSelPanel.Instance != null)
				CharacterSelPanel.Instance.amountLabel.Refresh();
		}
		return success;
	}

	public List<ShopItem> GetItemsByCategory(string itemCategory) {
		List<ShopItem> shopItems = new List<ShopItem>();
		foreach (ShopItem item in shopDictionary.Values) {
			if (item.category == itemCategory) {
				// For IAP categories, IAPManager's product info replaces the local item, and items
				// with no info are left out.
				if (itemCategory == CATEGORY_RUNES_ANDROID || itemCategory == CATEGORY_RUNES_IOS || itemCategory == CATEGORY_SOULGEMS_ANDROID || itemCategory == CATEGORY_SOULGEMS_IOS || itemCategory == CATEGORY_RESTORABLE_IOS || itemCategory == CATEGORY_RESTORABLE_ANDROID)
                {
                    ShopItem iapItem = IAPManager.Instance.GetIAPShopItemInfo(item.id);
                    if (iapItem != null)
                    {
                        shopItems.Add(iapItem);
                    }
                }
                else
                {
                    shopItems.Add(item);
                }
			}
		} 
		return shopItems;
	}

	public ShopItem GetItem(string sid) {
		// This throws KeyNotFoundException for an unknown id.
		return shopDictionary[sid];
	}

    public ShopItem GetUpgrade(ShopItem item)
    {
        if(item.category != CATEGORY_UPGRADE) {
            return item; 
        }

        List<ShopItem> upgrades = GetItemsByCategory(CATEGORY_UPGRADE);
        for(int i = 0; i < upgrades.Count; i++) {
            // The next tier has the same receivedStat and an amount one higher: an upgrade with
            // amount 2 returns the one with amount 3. The item itself is returned at the top tier
            // or for non-upgrade items.
            if( upgrades[i].receivedStat == item.receivedStat && upgrades[i].amount == item.amount + 1) {
                return upgrades[i];
            }
        }

        return item;
    }

	public void RestoreIAP(string productId = null) {
		// A null productId is passed on as is. The success callback gets the restored product id;
		// the other callback handles items that were not owned.
		IAPManager.Instance.RestoreIAP( new Action<string>(DisplayRestoreMessage), new Action(DisplayRestoreItemNotOwned), productId);
	}

	private void RestoreTransactionFinished() {
		UIShopManager.Instance.loadingIcon.SetActive(false);
	}

	private void DisplayRestoreMessage(string id)
	{
		UIShopManager.Instance.loadingIcon.SetActive(false);
		// Both platforms' restorable items are searched, because the id may belong to either.
		List<ShopItem> IAPShopItems = GetItemsByCategory(ShopManager.CATEGORY_RESTORABLE_IOS);
		IAPShopItems.AddRange(GetItemsByCategory(ShopManager.CATEGORY_RESTORABLE_ANDROID));
  		Debug.Log(id);

        ShopItem prod = IAPShopItems.Find(x => x.id == id);
        if (prod != null)
        {
			string restoreMessage = String.Format(Localization.Get("RESTORE_MESSAGE"),Localization.Get(prod.name));
			UIUtil.ShowMessageBox(Localization.Get("S_AD_REMOVAL_IOS"), restoreMessage, MessageBox.MessageBoxButton.okButton);
			// SetStat rather than IncStat, so restoring the same product twice leaves the same
			// value.
			StatsManager.SetStat(prod.receivedStat, prod.amount);
			RefreshIAPItem(prod.id);
        }
        else
        {
            UIUtil.ShowMessageBox(Localization.Get(OUPS_KEY), Localization.Get("RESTORE_FAILED_MESSAGE"), MessageBox.MessageBoxButton.okButton);
        }
	}

	private void DisplayRestoreErrorMessage(string errorMessage) {
		UIShopManager.Instance.loadingIcon.SetActive(false);
		UIUtil.ShowMessageBox(Localization.Get(OUPS_KEY),Localization.Get("RESTORE_FAILED_MESSAGE") , MessageBox.MessageBoxButton.okButton);
	}

	private void DisplayRestoreItemNotOwned() {
		UIShopManager.Instance.loadingIcon.SetActive(false);
		UIUtil.ShowMessageBox(Localization.Get(OUPS_KEY), Localization.Get("RESTORE_ITEM_NOT_YET_OWNED"), MessageBox.MessageBoxButton.okButton);
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
}
