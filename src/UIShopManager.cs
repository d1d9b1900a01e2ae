/*
 * Runs a three-tab shop: tab 0 lists items and upgrades, tab 1 free-gem buttons, and tab 2
 * products built after IAPManager reports whether payments are possible. Awake registers the
 * singleton, subscribes LoadIAPItems and builds tabs 0 and 1. ChangeCategory tweens the category
 * holder, and the tween's completion points the draggable camera's bounds at that tab's holder.
 * Tables, holders, buttons, tweenPositions and isInitialized all share one tab index.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;


public class UIShopManager : MonoBehaviour
{
	private static UIShopManager instance;

	public UIDraggableCamera draggableCameraScript;
	public LeanTweenType tweenCategoryType;
	public Transform[] holderTransforms;

	public GameObject categoryHolder;
	public float[] tweenPositions;

	public ButtonGroup[] buttons;
	public UITable[] tables;

	public bool[] isInitialized;

	public GameObject shopItemPrefab;
	public GameObject freeCoinItemPrefab;
	public GameObject buyCoinItemPrefab;
	public GameObject retorableItemPrefab;

	public UILabel totalCoinAmount;
	public UILabel totalLifestonesAmount;
	public UILabel totalPotionsAmount;

	public GameObject noInternetMessage;
	private int currentCategory;
	public GameObject[] freeCoinsCustomButtons;

	public float gemCountDownTime = 1f;
	public float categoryChangeSnappiness = 0.3f;

	private bool shopInitialized;

	public GameObject shopCamera;
	public GameObject cameraLowPoint;
	public GameObject loadingIcon;

	private List<ShopItem> shopItems = new List<ShopItem>();
	private List<ShopItem> buyCoinItems = new List<ShopItem>();

	private float initialCameraHeight;

	private List<ShopItemUI> uiShopItems;
	private List<BuyCoinItemUI> restorableItems;

	public delegate void OnCatChangeEvent();
	public event OnCatChangeEvent OnCatChange;

	public static UIShopManager Instance {
		get { return instance; }
	}

	// Use this for initialization
	private void Awake()
	{
		instance = this;
		IAPManager.Instance.CanMakePaymentsResponse += LoadIAPItems;
		InitializeShop();
		
	}

	/// <summary>
	/// Runs once unless forceInit is true. It empties tables 0 and 1 and repopulates them; table 2
	/// is left to LoadIAPItems.
	/// </summary>
	public void InitializeShop(bool forceInit = false)
	{
		if (!shopInitialized || forceInit)
		{
			for (int i = tables[0].transform.childCount - 1; i >= 0; i--)
			{
				Destroy(tables[0].transform.GetChild(i).gameObject);
			}
		
			for (int i = tables[1].transform.childCount - 1; i >= 0; i--)
			{
				Destroy(tables[1].transform.GetChild(i).gameObject);
			}

			PopulateShop();

			ResetToInitialPosition();
			shopInitialized = true;
		}
	}

	private void PopulateShop()
	{
		InitializeShopItems();
		InitializeFreeCoinItems();
		// RepositionCategory later offsets holders by how far the camera has moved from this
		// recorded height.
		initialCameraHeight = shopCamera.transform.localPosition.y;
	}

	private void OnDisable()
	{
		// Returns to tab 0, so the shop reopens on the item list.
		ResetToInitialPosition();
		ChangeCategory(0);
	}

	void OnEnable()
	{
		StatsManager.ResolveCloudChanges();
		for (int i = 0; i < tables.Length; i++)
		{
			tables[i].Reposition();
		}

		RefreshTotalAmount();
	}

	public void ResetToInitialPosition()
	{
		categoryHolder.transform.localPosition = new Vector3(tweenPositions[0], categoryHolder.transform.localPosition.y, categoryHolder.transform.localPosition.z);
	}

	// Keep this method private and only call when shop items haven't been spawned yet.
	private void InitializeShopItems()
	{
		shopItems = ShopManager.Instance.GetItemsByCategory("ITEM");
		shopItems.AddRange(ShopManager.Instance.GetItemsByCategory("UPGRADE"));

		uiShopItems = new List<ShopItemUI>();

		for (int i = 0; i < shopItems.Count; i++)
		{
			bool maxedOut = false;
			ShopItem currShopItem = shopItems[i];
			// Each upgrade rank is its own item, with the rank as the id's last character. Only
			// the next rank to buy is kept: stat 2 shows the id ending in 3. Once the stat reaches
			// 5 it is clamped to 5 and the rank-5 item is shown as maxed.
			if (currShopItem.category == "UPGRADE")
			{
				if (StatsManager.GetStat(currShopItem.receivedStat) >= 5)
				{
					StatsManager.SetStat(currShopItem.receivedStat, 5);
					maxedOut = true;
				}
				string itemRank = currShopItem.id.Substring(currShopItem.id.Length - 1);
				int currRank = int.Parse(itemRank);

				if (!maxedOut)
				{
					if (currRank != StatsManager.GetStat(currShopItem.receivedStat) + 1)
						continue;
				}
				else
				{
					if (currRank != StatsManager.GetStat(currShopItem.receivedStat))
						continue;
				}
			}
			GameObject shopItemObj = NGUITools.AddChild(tables[0].gameObject, shopItemPrefab);
			ShopItemUI shopItemClassRef = shopItemObj.GetComponent<ShopItemUI>();

			// Indices among the last five of the source list are flagged as last; with 12 entries
			// that is 7 to 11, and skipped upgrade ranks still count.
			if (i > shopItems.Count - 6)
			{
				shopItemClassRef.clickBehaviour.itemIsLast = true;
			}

			shopItemClassRef.FillItem(draggableCameraScript, currShopItem, maxedOut);

			uiShopItems.Add(shopItemClassRef);
			isInitialized[0] = true;
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.T))
			RefreshShopItems();
	}

	/// <summary>
	/// Swaps each upgrade entry's item by replacing the id's last character with the next rank. An
	/// id ending in 2 with stat 3 becomes the id ending in 4, and at stat 5 it stays at rank 5.
	/// Non-upgrade entries are left untouched.
	/// </summary>
	public void RefreshShopItems()
	{
		for (int i = 0; i < uiShopItems.Count; i++)
		{
			bool maxedOut = false;
			ShopItem currShopItem = uiShopItems[i].ShopItem;
			if (currShopItem.category == "UPGRADE")
			{
				string upgradeID;
				if (StatsManager.GetStat(currShopItem.receivedStat) >= 5)
				{
					upgradeID = currShopItem.id.Substring(0, currShopItem.id.Length - 1) +
					            StatsManager.GetStat(currShopItem.receivedStat).ToString();
				}
				else
				{
					upgradeID = currShopItem.id.Substring(0, currShopItem.id.Length - 1) +
					            (StatsManager.GetStat(currShopItem.receivedStat) + 1).ToString();
				}
				currShopItem = ShopManager.Instance.GetItem(upgradeID);

				if (StatsManager.GetStat(currShopItem.receivedStat) >= 5)
				{
					StatsManager.SetStat(currShopItem.receivedStat, 5);
					maxedOut = true;
				}
				uiShopItems[i].FillItem(draggableCameraScript, currShopItem, maxedOut);
			}
		}
	}

	/// <summary>
	/// Refills every entry with a matching id using its current item and maxed flag.
	/// </summary>
	public void RefreshShopItem(string shopItemID)
	{
		for (int i = 0; i < uiShopItems.Count; i++)
		{
			if (uiShopItems[i].ShopItem.id == shopItemID)
			{
				uiShopItems[i].FillItem(draggableCameraScript, uiShopItems[i].ShopItem, uiShopItems[i].MaxedOut);
			}
		}
	}

	/// <summary>
	/// Does nothing until InitializeBuyCoinItems has built the restorable list. A non-zero stat
	/// shows the entry as owned and locks it; otherwise its label is cleared.
	/// </summary>
	public void RefreshRestorableItem(string shopItemID)
	{
		if (restorableItems == null) return;
		for (int i = 0; i < restorableItems.Count; i++)
		{
			if (restorableItems[i].id == shopItemID)
			{
				ShopItem sho = buyCoinItems.Find(x => { return x.id == shopItemID; });
				if (sho != null)
				{
					if (StatsManager.GetStat(sho.receivedStat) != 0)
					{
						restorableItems[i].amountReceived.text = Localization.Get("ALREADY_OWNED");
						restorableItems[i].Lock();
					}
					else
					{
						restorableItems[i].amountReceived.text = string.Empty;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each call adds a fresh copy of every custom button to table 1, so ChangeCategory checks
	/// isInitialized[1] first.
	/// </summary>
	public void InitializeFreeCoinItems()
	{
		noInternetMessage.SetActive(false);

		for (int i = 0; i < freeCoinsCustomButtons.Length; i++)
		{
			GameObject freeCoinItemObj = NGUITools.AddChild(tables[1].gameObject, freeCoinsCustomButtons[i]);
			freeCoinItemObj.GetComponent<UIDragCamera>().draggableCamera = draggableCameraScript;
		}

		tables[1].Reposition();
		isInitialized[1] = true;
	}

	public void InitializeBuyCoinItems()
	{
		// Builds table 2 only when the product list is valid and a network is reachable; otherwise
		// the table is emptied. Products come from the three categories ending in ANDROID, in the
		// order restorables, soul gems, runes.
		if (IAPListInfo.instance.CheckForListValidity() == true && Application.internetReachability != NetworkReachability.NotReachable)
		{
			
			noInternetMessage.SetActive(false);

			buyCoinItems = ShopManager.Instance.GetItemsByCategory("RESTORABLE_ANDROID");
			buyCoinItems.AddRange(ShopManager.Instance.GetItemsByCategory("SOULGEMS_ANDROID"));
			buyCoinItems.AddRange(ShopManager.Instance.GetItemsByCategory("RUNES_ANDROID"));

			restorableItems = new List<BuyCoinItemUI>();

			for (int i = 0; i < buyCoinItems.Count; i++)
			{
				GameObject buyCoinItem = null;
				if (buyCoinItems[i].category == "RESTORABLE_IOS" || buyCoinItems[i].category == "RESTORABLE_ANDROID")
				{
					buyCoinItem = NGUITools.AddChild(tables[2].gameObject, retorableItemPrefab);
				}
				else
				{
					buyCoinItem = NGUITools.AddChild(tables[2].gameObject, buyCoinItemPrefab);
				}

				BuyCoinItemUI buyCoinScript = buyCoinItem.GetComponent<BuyCoinItemUI>();
				buyCoinScript.dragCameraScript.draggableCamera = draggableCameraScript;
				buyCoinScript.icon.spriteName = buyCoinItems[i].iconId;
				buyCoinScript.icon.MakePixelPerfect();

				buyCoinScript.description.text = Localization.Get(buyCoinItems[i].description);
				if (buyCoinItems[i].category == "RESTORABLE_IOS" || buyCoinItems[i].category == "RESTORABLE_ANDROID")
				{
					// A non-zero stat means the restorable is already owned, so the entry says so
					// and is locked.
					if (StatsManager.GetStat(buyCoinItems[i].receivedStat) != 0)
					{
						buyCoinScript.amountReceived.text = Localization.Get("ALREADY_OWNED");
						buyCoinScript.Lock();
					}
					else
					{
						buyCoinScript.amountReceived.text = string.Empty;
					}
					restorableItems.Add(buyCoinScript);
				}
				else
				{
					buyCoinScript.amountReceived.text = buyCoinItems[i].amount.ToString() + " " + Localization.Get(buyCoinItems[i].receivedStat);
				}

				buyCoinScript.shopItem = buyCoinItems[i];

				buyCoinScript.title.text = Localization.Get(buyCoinItems[i].id);
				buyCoinScript.id = buyCoinItems[i].id;

				// An empty currency code falls back to USD. A null localizedPrice leaves the
				// prefab's price text unchanged.
				if (buyCoinItems[i].currencyCode.Equals(string.Empty))
				{
					buyCoinScript.symbol.text = "USD";
				}
				else
				{
					buyCoinScript.symbol.text = buyCoinItems[i].currencyCode.ToUpper();
				}
				if (buyCoinItems[i].localizedPrice != null)
				{
					buyCoinScript.price.text = buyCoinItems[i].localizedPrice;
				}

				if (i == buyCoinItems.Count - 1)
				{
					buyCoinScript.clickBehaviour.itemIsLast = true;
				}
			}

			tables[2].Reposition();
			draggableCameraScript.scale = new Vector2(0f, 1f);
			isInitialized[2] = true;

		}
		else
		{
			DestroyOldList(2);
		}
	}

	/// <summary>
	/// Indices above 2 are ignored. The no-internet message appears only while tab 2 is current.
	/// </summary>
	public void DestroyOldList(int cathegory)
	{
		if (cathegory > 2)
			return;
		for (int i = tables[cathegory].transform.childCount - 1; i >= 0; i--)
		{
			NGUITools.Destroy(tables[cathegory].transform.GetChild(i).gameObject);
		}
		if (currentCategory == 2)
		{
			noInternetMessage.SetActive(true);
		}
		loadingIcon.SetActive(false);
		isInitialized[cathegory] = false;
	}

	/// <summary>
	/// currentCategory is set before the tween starts, so ChangeCameraRoot, which runs on
	/// completion, picks this tab's holder. Bounds stay cleared until then.
	/// </summary>
	public void ChangeCategory(int category)
	{
		draggableCameraScript.rootForBounds = null;
		currentCategory = category;
		buttons[category].ChangeColors(buttons[category]);
		LeanTween.moveLocalX(categoryHolder, tweenPositions[category], categoryChangeSnappiness).setEase(tweenCategoryType).setOnComplete(ChangeCameraRoot);

		// When offline, tab 2 is emptied and the method returns before analytics, repositioning
		// and drag scaling; the tween still runs.
		if (Application.internetReachability == NetworkReachability.NotReachable && category > 1)
		{
			DestroyOldList(category);
			return;
		}
		else
		{
			noInternetMessage.SetActive(false);
		}

		switch (category)
		{
			case 0:
				noInternetMessage.SetActive(false);
				loadingIcon.SetActive(false);
				if (UIUtil.Instance != null)
					UIUtil.Instance.StopCoroutine(UIUtil.Instance.WaitForInternet());

				GameAnalytics.NewDesignEvent("ui:shop:buy_items");
				break;
			case 1:
				noInternetMessage.SetActive(false);
				GameAnalytics.NewDesignEvent("ui:shop:free_gems");
				if (!isInitialized[category])
				{
					InitializeFreeCoinItems();
				}
				break;
			case 2:
				// Tab 2 is not filled here: IAPManager's CanMakePaymentsResponse, subscribed in
				// Awake, leads to LoadIAPItems.
				IAPManager.Instance.CheckIfCanMakePayments();
				GameAnalytics.NewDesignEvent("ui:shop:buy_gems");
				break;
		}
		
		RepositionCategory(category);
		tables[category].Reposition();
		// Fewer than five rows zero the drag scale's y so the list cannot scroll; five or more
		// restore it.
		if (tables[category].transform.childCount < 5)
		{
			draggableCameraScript.scale = new Vector2(0f, 0f);
		}
		else
		{
			draggableCameraScript.scale = new Vector2(0f, 1f);
		}
	}

	/// <summary>
	/// The list is rebuilt only when it was never built or the product list is no longer valid. The
	/// table is cleared and product data requested before InitializeBuyCoinItems, which empties it
	/// again if the list is still invalid.
	/// </summary>
	private void LoadIAPItems(bool canLoad)
	{
		if (canLoad == true)
		{
			if (isInitialized[2] == false || IAPListInfo.instance.CheckForListValidity() == false)
			{
				DestroyOldList(2);
				IAPManager.Instance.RequestProductData();
				InitializeBuyCoinItems();
			}
		}
		else
		{
			DestroyOldList(2);
		}
	}

	/// <summary>
	/// Moves the camera when the low point lies below cameraLowPoint, or always for the last item.
	/// </summary>
	public void ApplyLowPoint(float lowPointY, bool isItTheLastItem)
	{
		if (lowPointY < cameraLowPoint.transform.position.y)
		{
			DoCameraTween(lowPointY);
		}
		else if (isItTheLastItem)
		{
			DoCameraTween(lowPointY);
		}
	}

	/// <summary>
	/// Disables any SpringPosition so it does not also move the camera. The camera then shifts by
	/// the gap only when the gap is under 0.6 units; a gap of -0.4 moves it down 0.4 over 0.5 s,
	/// and larger gaps leave it still.
	/// </summary>
	public void DoCameraTween(float lowPointY)
	{
		if (shopCamera.GetComponent<SpringPosition>() != null)
		shopCamera.GetComponent<SpringPosition> ().enabled = false;

		float diff = lowPointY - cameraLowPoint.transform.position.y;

		if (Mathf.Abs (diff) < 0.6f) {
			float targetY = shopCamera.transform.position.y + diff;

			LeanTween.moveY(shopCamera, targetY, 0.5f).setEase(LeanTweenType.easeInOutCirc);
		}
	}

	public void ChangeCameraRoot()
	{
		draggableCameraScript.rootForBounds = holderTransforms[currentCategory];
		if (OnCatChange != null)
			OnCatChange();
	}

	// We want to reposition the cathegory so that the element that was centered before the screen opened is centered once more.
	private void RepositionCategory(int category)
	{
		// If the camera now sits 2 units below initialCameraHeight, the holder's y becomes -2.
		holderTransforms[category].localPosition = new Vector3(holderTransforms[category].localPosition.x,
			shopCamera.transform.localPosition.y - initialCameraHeight, holderTransforms[category].localPosition.z);
	}

	public void RefreshTotalAmount()
	{
		totalCoinAmount.text = StatsManager.GetStat("Soulgems").ToString();
		totalLifestonesAmount.text = StatsManager.GetStat("Runes").ToString();
		totalPotionsAmount.text = StatsManager.GetStat("Potions").ToString();
	}

	/// <summary>
	/// Sets runes and potions at once but counts the gem label from its shown number to the stored
	/// value; an unparsable label starts the count at 0.
	/// </summary>
	public void CountDownGems()
	{
		totalLifestonesAmount.text = StatsManager.GetStat("Runes").ToString();
		totalPotionsAmount.text = StatsManager.GetStat("Potions").ToString();
		float currentVal;
		float.TryParse(totalCoinAmount.text, out currentVal);
		LeanTween.value(gameObject, UpdateNewGemValue, currentVal, StatsManager.GetStat("Soulgems"), gemCountDownTime).setEase(LeanTweenType.easeOutCirc);
	}

	public void UpdateNewGemValue(float value)
	{
		// Truncates the tweened float, so the label shows whole gems.
		totalCoinAmount.text = ((int)value).ToString();

	}

}
