/*
 * One shop row. FillItem binds a ShopItem and sets the icon, localized texts, promotion styling,
 * and either an inventory count or an upgrade level bar. It then registers HandleStatEvent as a
 * stat observer until OnDestroy. BuyItem asks ShopManager to buy the held item id; on success it
 * plays a sound, logs the spent currency, and on upgrade rows moves to the next level's item or
 * shows the maxed-out look. HandleStatEvent keeps the inventory text and the held item current
 * when the item's received stat changes.
 */
using UnityEngine;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;

public class ShopItemUI : MonoBehaviour {
    public ShopItemClickBehaviour clickBehaviour;
    public UIDragCamera dragCameraScript;
    public GameObject buyButton;
    public GameObject buyButtonLocked;
    public GameObject promoByAmountHolder;
    public GameObject promoByPriceHolder;
    public UILabel price;
    public UILabel title;
    public UILabel amountInInventory;
    public UILabel description;
    public UILabel buyButtonText;
	public UILabel promoPrice;
	public UILabel oldPrice;
	public UILabel promoAmount;
    public UILabel maxedOut;
    public UISprite icon;
	public UISprite gemIcon;
	public UISprite background;
	public Color regularColor, promotionColor;
    public LevelSprites levelSpritesScript;
    public ShopItem ShopItem { get; private set; }
    public bool MaxedOut { get; private set; }
    public UIElement uiElement;

    public void BuyItem()
    {
        bool success = ShopManager.Instance.PurchaseItemSuccessful(ShopItem.id);

        if (success) {
            AudioManager.instance.PlayShopitemBuy();
            // Logged as a GameAnalytics sink, with the currency stat, the price spent and the item
            // id.
            GA_Resource.NewEvent(GAResourceFlowType.Sink, ShopItem.spentStat, ShopItem.price, "shop item", ShopItem.id);
        }

        // FillItem shows the level bar only on UPGRADE rows, so this path runs only for them and
        // only after a successful purchase.
        if (levelSpritesScript.gameObject.activeSelf && success) {
            levelSpritesScript.FillLevel(levelSpritesScript.currentLevel + 1);
            // The item id must end in a digit, which is read as the item's level. Levels up to 4
            // advance to a next item; above that, the row shows as maxed out.
            int itemLevel = int.Parse(ShopItem.id.Substring(ShopItem.id.Length - 1));
            if (itemLevel <= 4) {
                int level = StatsManager.GetStat( ShopItem.receivedStat );
                levelSpritesScript.FillLevel(level - 1);
                
                levelSpritesScript.gameObject.SetActive(true);
                amountInInventory.gameObject.SetActive(false);

                title.text = string.Format(Localization.Get(ShopItem.name), level);

                // The next id swaps the level digit for the stat plus one: an id ending in 2 with
                // the stat at 2 becomes one ending in 3. String.Replace changes every occurrence
                // of that digit.
                string nextUpgradeId = ShopItem.id.Replace(itemLevel.ToString(), (level+1).ToString());
                ShopItem nextUpgrade = ShopManager.Instance.GetItem( nextUpgradeId );
                price.text = nextUpgrade.price.ToString();
                // Rewriting the held item's id makes the next BuyItem purchase that next level.
                ShopItem.id = nextUpgrade.id;
            } else {
                UpgradeReachedTheLimit(ShopItem);
            }
        }
    }
    
    public void FillItem(UIDraggableCamera draggableCam, ShopItem item, bool upgMaxxed)
    {
        dragCameraScript.draggableCamera = draggableCam;
        ShopItem = item;
        
        icon.spriteName = item.iconId;
        icon.MakePixelPerfect();
        description.text = Localization.Get(item.description);
		string displayedTitle = Localization.Get(item.name);
		// A promotion tints the background and uses the item id as the breadcrumb. A gift shows a
		// free price, by-amount shows the bonus, and by-price swaps in the old and new prices.
		bool hasPromo = PromotionManager.Instance.HasPromotion(item.id);
		if(hasPromo) {
            uiElement.breadcrumbId = ShopItem.id;
			background.color = promotionColor;
			switch(item.promoType) {
				case PromotionItem.PromotionItemType.Gift:
					displayedTitle = Localization.Get(item.name);
					price.text = Localization.Get("FREE_KEY");
				break;
				case PromotionItem.PromotionItemType.ByAmount:
					promoByAmountHolder.SetActive(true);
					// The bonus shown is the promo amount minus the normal amount: 15 against 10
					// shows "+5".
					int extraAmount = item.promoAmount - item.amount;
					price.text = item.price.ToString();
					promoAmount.text = "+" + extraAmount.ToString();
				break;
				case PromotionItem.PromotionItemType.ByPrice:
					oldPrice.text = item.price.ToString();
					promoPrice.text = item.promoPrice.ToString();
					// Shown after the texts are set: the old price's strike line takes its width on enable.
					promoByPriceHolder.SetActive(true);
					price.gameObject.SetActive(false);
				break;
			}			
		} else {
			background.color = regularColor;
			price.text = item.price.ToString();
		}

        Subscribe();

        if (item.category != "UPGRADE") {
            levelSpritesScript.gameObject.SetActive(false);
            amountInInventory.gameObject.SetActive(true);

            // Chest stats show a fixed short label instead of a count.
            if (item.receivedStat.Equals("GoldChests") || item.receivedStat.Equals("SilverChests")) {
                amountInInventory.text = Localization.Get( "SI_SILVERCHEST_SHORT" );
            } else {
                amountInInventory.text = Localization.Get( "YOU_HAVE_KEY" ) + " " + StatsManager.GetStat( item.receivedStat );
            }
        } else {
            // Upgrade rows fill the bar to the stat minus one and put the stat into the title's
            // {0}: a stat of 3 fills the bar to 2 and shows level 3.
            int currentLevel = StatsManager.GetStat(item.receivedStat);
            levelSpritesScript.FillLevel(currentLevel - 1);

            levelSpritesScript.gameObject.SetActive(true);
            amountInInventory.gameObject.SetActive(false);

            displayedTitle = string.Format(displayedTitle, currentLevel);
            
        }
        title.text = displayedTitle;

        MaxedOut = upgMaxxed;
        // Runs after the title is set, so the maxed-out title replaces the formatted one.
        if( upgMaxxed ) {
            UpgradeReachedTheLimit( item );
        }
    }

    /// <summary>
    /// Replaces the title with the received stat's localized name. It also swaps the price,
    /// currency icon and buy button for the maxed-out label and the locked button.
    /// </summary>
    public void UpgradeReachedTheLimit( ShopItem item ) {
        title.text = Localization.Get( item.receivedStat );
        price.gameObject.SetActive( false );
        gemIcon.gameObject.SetActive( false );
        maxedOut.gameObject.SetActive( true );
        buyButton.SetActive( false );
        buyButtonLocked.SetActive( true );
    }

    public void Subscribe()
    {
        StatsManager.RegisterStatObserver(HandleStatEvent);
    }

    public void Unsubscribe()
    {
        StatsManager.UnregisterStatObserver(HandleStatEvent);
    }
    
    public void HandleStatEvent(string stat)
    {
        if (stat != ShopItem.receivedStat) {
            return;
        }
        
        if (stat.Equals("GoldChests") || stat.Equals("SilverChests")) {
            amountInInventory.text = Localization.Get( "SI_SILVERCHEST_SHORT" );
        } else {

            amountInInventory.text = Localization.Get( "YOU_HAVE_KEY" ) + " " + StatsManager.GetStat( stat );
        }

        // When ShopManager returns a different item for the held one, the row switches to it and
        // refreshes the title and description with the current stat.
        ShopItem newItem = ShopManager.Instance.GetUpgrade(ShopItem);
        if (newItem != ShopItem) {
            ShopItem = newItem;

            title.text = string.Format( Localization.Get( ShopItem.name ), StatsManager.GetStat( stat ) );
            description.text = Localization.Get( ShopItem.description );
        }
    }

    void OnDestroy()
    {
        Unsubscribe();
    }
}
