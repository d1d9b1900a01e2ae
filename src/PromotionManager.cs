/*
 * Builds the set of promoted shop items from two XML repositories: promotions and their promotion
 * items. Each load copies promo price, amount and type onto the matching ShopManager items, adds
 * breadcrumbs, and picks one promotion with an image to display. ShopManager then asks
 * HasPromotion, GetPromoPrice and GetPromoAmount when pricing. PromotionPopupController counts
 * displays, and LoadPromotions compares that count against each promotion's noDisplays.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;


public class PromotionManager : MonoBehaviour {

    private Dictionary<string, PromotionItem> promotions;
    private static PromotionManager instance;

    public static PromotionManager Instance { get { return instance; } }

    void Awake() {
        instance = this;
        // Loading now makes promotions non-null right away, and it is rebuilt when the time source
        // reports ready. The load reads ShopManager.Instance and BreadcrumbManager.Instance, so
        // both must already be set.
        TimeManager.Instance.onTimeInitialized += LoadPromotions;
        LoadPromotions();
    }

	public Promotion PromotionToDisplay { get; private set; }

    public bool HasActivePromotions {
        get {
            return (promotions.Keys.Count > 0);
        }
    }

	public void LoadPromotions() {
        Repository<Promotion> promoRepo = new Repository<Promotion>();
        promoRepo.LoadItemsFromFile( "promotions", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.XML );        
        Repository<PromotionItem> promoItemRepo = new Repository<PromotionItem>();
        promoItemRepo.LoadItemsFromFile( "promotionItems", AssetBundleManager.Instance.fileType, RepositoryTypes.SerializationType.XML );

		Promotion[] promotionItems = promoRepo.GetItems();
		PromotionItem[] promotionsItemsPromoted = promoItemRepo.GetItems();

		// Each load starts from an empty dictionary and no display candidate, so items dropped
		// since the last load disappear.
		promotions = new Dictionary<string, PromotionItem>();
		PromotionToDisplay = null;

        for (int i = 0; i < promotionItems.Length; i++)
        {			
            // A promotion that does not require internet is taken whether or not it is active.
            if (promotionItems[i].IsActive || !promotionItems[i].requiresInternet)
            {
				// The display counter lives in ObscuredPrefs under promoID and starts at 0. With
				// noDisplays 3, a count of 2 qualifies and 3 does not. The last qualifying
				// promotion in the array wins.
				if( !string.IsNullOrEmpty(promotionItems[i].imageUrl) && ObscuredPrefs.GetInt(promotionItems[i].promoID, 0) < promotionItems[i].noDisplays) {
					PromotionToDisplay = promotionItems[i];
				}
				for (int j = 0; j < promotionsItemsPromoted.Length; j++)
                {
                    if (promotionsItemsPromoted[j].promoID == promotionItems[i].promoID && promotionsItemsPromoted[j].IsLocked && ! promotionsItemsPromoted[j].HasBeenUsed)
                    {
						// If two promotion items share an itemID, the dictionary keeps the first,
						// while the shop item fields below end with the last.
						if(!promotions.ContainsKey( promotionsItemsPromoted[j].itemID)) promotions.Add(  promotionsItemsPromoted[j].itemID, promotionsItemsPromoted[j]);

						// GetItem indexes ShopManager's dictionary, so an itemID unknown to the
						// shop throws KeyNotFoundException.
						ShopItem shopItem = ShopManager.Instance.GetItem(promotionsItemsPromoted[j].itemID);
						shopItem.promoPrice = promotionsItemsPromoted[j].promoPrice;
						shopItem.promoAmount = promotionsItemsPromoted[j].promoAmount;
						shopItem.promoType = GetPromotionItemType(shopItem, promotionsItemsPromoted[j]);

                        Breadcrumb breadcrumb = new Breadcrumb(promotionsItemsPromoted[j].itemID, promotionsItemsPromoted[j].category, promotionsItemsPromoted[j].subcategory, promotionsItemsPromoted[j].promoType);
						// The breadcrumb is keyed by the promotion item's ID and added only when
						// absent, so a reload keeps the existing one.
						if(! BreadcrumbManager.Instance.breadcrumbDictionary.ContainsKey(promotionsItemsPromoted[j].ID)) BreadcrumbManager.Instance.breadcrumbDictionary.Add(promotionsItemsPromoted[j].ID, breadcrumb);
                    }
                }
            }
            else
            {
                // Breadcrumbs are keyed by item ID, so each of the promotion's items loses its own.
                for (int j = 0; j < promotionsItemsPromoted.Length; j++)
                {
                    if (promotionsItemsPromoted[j].promoID == promotionItems[i].promoID)
                    {
                        // Dictionary.Remove returns false without throwing when the key is absent.
                        BreadcrumbManager.Instance.breadcrumbDictionary.Remove(promotionsItemsPromoted[j].ID);
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// The checks run in this order. A zero promo price is a Gift even if the amount differs. A
	/// different amount is ByAmount even if the price also differs. null means neither changes.
	/// </summary>
	public PromotionItem.PromotionItemType? GetPromotionItemType(ShopItem item, PromotionItem promo) {
		if(promo.promoPrice == 0) return PromotionItem.PromotionItemType.Gift;
		if(promo.promoAmount - item.amount != 0) return PromotionItem.PromotionItemType.ByAmount;
		if(promo.promoPrice != item.price) return PromotionItem.PromotionItemType.ByPrice;
		return null;	
	}
	
	public bool HasPromotion(string id) {
		return promotions != null && promotions.ContainsKey( id );
	}
	
	public bool HasGiftPromotion(string id) {
		// The stored promoType string is compared with the lowercased enum name, "gift".
		return promotions != null && promotions.ContainsKey( id ) && promotions[id].promoType == PromotionItem.PromotionItemType.Gift.ToString().ToLower();
	}

	public bool CharacterHasPromo (string partialString) {
		if(promotions == null) {
			return false;
		}

		List<PromotionItem> myPromotions = new List<PromotionItem> (promotions.Values);
		for(int i = 0; i < myPromotions.Count; i++) {
			string itemId = myPromotions[i].itemID;
				// The itemID minus its last character is compared, so "ABC1" matches "ABC". An
				// empty itemID makes Substring throw ArgumentOutOfRangeException.
				if(partialString.Equals (itemId.Substring(0, itemId.Length-1))) {
					return true;
				}
				else {
					continue;
				}
		}
		return false;
	}
	
	public void RemovePromotion(string id){
		// The Used state is stored under the promotion item's ID. After removal, HasPromotion is
		// false, so ShopManager falls back to the base price and amount. An absent id throws
		// KeyNotFoundException.
		ObscuredPrefs.SetInt( promotions[id].ID, (int)PromotionItem.PromotionItemState.Used);
		promotions.Remove( id );			
	}
	
	/// <summary>
	/// Like GetPromoPrice and GetPromoKey, this throws for ids not in promotions, so callers check
	/// HasPromotion first, as ShopManager does.
	/// </summary>
	public int GetPromoAmount(string id) {
		return promotions[id].promoAmount;
	}

	public int GetPromoPrice(string id) {
		return promotions[id].promoPrice;
	}
	
	public string GetPromoKey(string id) {
		return promotions[id].ID;
	}

	public void CheckIfNewPromotions() {
		bool appearedNewPromotions = false;
		
		foreach(string pId in promotions.Keys) {
			// Any item ID never stored in PlayerPrefs is new; it is marked Seen so it triggers the
			// message only once.
			if(!PlayerPrefs.HasKey( promotions[pId].ID )) {
				appearedNewPromotions = true;
				PlayerPrefs.SetInt( promotions[pId].ID, (int)PromotionItem.PromotionItemState.Seen);
			}
		}
		if(appearedNewPromotions) {
			ShowNewPromotionMessage();
		}
	}
	
	public void ShowNewPromotionMessage() {
		Debug.Log("There are new promotions available");
	}

}

public class PromotionPopupController {
	
	public void Show() {
		// PromotionToDisplay must be non-null here. Each show raises the count that LoadPromotions
		// compares with noDisplays.
		int displayCount = ObscuredPrefs.GetInt(PromotionManager.Instance.PromotionToDisplay.promoID, 0);
		displayCount ++;
		ObscuredPrefs.SetInt(PromotionManager.Instance.PromotionToDisplay.promoID, displayCount);
		UIUtil.SetPanelActive("PromotionInfo", true);
	}
}
