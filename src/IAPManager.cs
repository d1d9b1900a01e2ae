/*
 * Runs in-app purchases on Android through the Prime31 plugin. It loads store data for the shop
 * items it was given, starts purchases, has a server check each purchase receipt over WWW, and
 * then credits the bought item to the player's stats. Awake stores the single instance, fixes the
 * request platform to android and subscribes to the Google billing events, and OnDestroy removes
 * those handlers. A purchase goes from PurchaseProduct, through the plugin's awaiting-verification
 * event, into RequestCoroutineAndroid. HandlePurchaseResponse then either credits the item and
 * raises PurchaseDone, or raises PurchaseCancelled and shows an error. The purchaseStarted flag
 * allows one pending purchase at a time, and every completion or failure path clears it together
 * with the wait indicator.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using UnityEngine;
using Prime31;
using Beebyte.Obfuscator;

public class IAPManager : MonoBehaviour
{
	/// <summary>
	/// Chooses the URL shape and the Content-Type of server requests; Awake always sets android.
	/// </summary>
	[Skip]
	private enum RequestOS
	{
		none,
		iOS7,
		iOS,
		android
	}
	
	/// <summary>
	/// Only Failed and AlreadyOwned show a message in HandlePurchaseFail; any other value only
	/// releases the pending state and logs the failure event.
	/// </summary>
	[Skip]
	private enum PurchaseError
	{
		None,
		Failed,
		Cancelled,
		AlreadyOwned
	}
	
	public delegate void PurchaseSuccessful();
	public delegate void PurchaseFailed();
	
	/// <summary>
	/// Both events are null-checked before being raised: PurchaseDone fires after the item has been
	/// credited, and PurchaseCancelled fires on any verification request error.
	/// </summary>
	public static event PurchaseSuccessful PurchaseDone;
	public static event PurchaseFailed PurchaseCancelled;

	private const string APPLICATION_ID = "jalvania";
	private const string STATUS_RESPONSE_HEADER = "X-STATUS-CODE";
	
	//singleton
	private static IAPManager instance;
	
	public static IAPManager Instance { get { return instance; } }
	
	/// <summary>
	/// Starts with an empty handler, so it can be raised without a null check.
	/// </summary>
	public event System.Action<bool> CanMakePaymentsResponse = (a) => {};
	
	/// <summary>
	/// Keyed by product id. SetIAPShopItems fills it, and UpdateShopItemsWithIAPInfo rebuilds it
	/// with only the ids the store returned.
	/// </summary>
	private Dictionary<string,ShopItem> iapItems = new Dictionary<string, ShopItem>();
	
	// Purchase postpone, so the IAP panel would open before the loading screen ends
	private bool purchaseStarted = false;
	
	/// <summary>
	/// Set by UpdateShopItemsWithIAPInfo and read, then reset to false, by HandleNewIAPList.
	/// </summary>
	private bool updateSuccessful = false;
	
	// Product identifier arrays
	private string[] iosProductIds;
	/// <summary>
	/// androidSkus is a snapshot of the iapItems keys taken in RequestProductData, and
	/// iosProductIds is left null there.
	/// </summary>
	private string[] androidSkus;
	
	// Indicates that the IAP item list request has been handled
	public bool itemsLoaded = false;
	
	/// <summary>
	/// When true, a purchase is credited on the plugin's report alone, with no server receipt
	/// check.
	/// </summary>
	public bool skipAndroidIAPValidation = false;
	
	private string currentRequestProductId;
	
	private RequestOS requestOS;
	
	public bool sandboxMode;
	
	//Android-warrior: have a product purchased via google IAP
	private bool HasPurchasedAndroidItem(string id)
	{
		// Linear scan over the plugin's purchased list; an empty list gives false.
		for(int i = 0; i < Prime31.IAP.androidPurchasedItems.Count; i++)
		{
			if(Prime31.IAP.androidPurchasedItems[i].productId == id) return true;
		}
		
		return false;
	}

    #region Android

    //Android-warrior: start pulling owned IAP list
	public void QueryAndroidInventory()
	{
        // Results arrive through the inventory events subscribed in Awake; androidSkus stays null
        // until RequestProductData has run.
        Prime31.GoogleIAB.queryInventory(androidSkus);
	}
	
	//Android-warrior: start pulling error
	private void QueryAndroidInventoryFailed(string error)
	{
		
	}
	
	//Android-warrior: start pulling successful response, purchases have keys: productId, purchaseToken, orderId, purchaseDate, developerPayload
	// skus have keys productId, type, price and price_currency_code
	private void QueryAndroidInventorySuccessful(List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus)
	{
		for(int i = 0; i < purchases.Count; i++)
		{
		}
	}

    #endregion

	/// <summary>
	/// Builds IAPURL, then the platform name, then a query string. With requestOS android the
	/// result is IAPURL followed by "android?applicationId=jalvania". Only iOS7 adds the
	/// transaction id, and sandboxMode is formatted as True or False.
	/// </summary>
	private string CreateRequestString(string transactionID = "")
	{
		if (requestOS == RequestOS.android)
		{
			return String.Format("{0}{1}?applicationId={2}", URLBuilders.IAPURL, requestOS.ToString(), APPLICATION_ID);
		}
		
		if (requestOS == RequestOS.iOS7)
		{
			return String.Format("{0}{1}?applicationId={2}&transactionId={3}&sandboxMode={4}", URLBuilders.IAPURL, requestOS.ToString(), APPLICATION_ID, transactionID, sandboxMode);
		}
		
		return String.Format("{0}{1}?applicationId={2}&sandboxMode={3}", URLBuilders.IAPURL, requestOS.ToString(), APPLICATION_ID, sandboxMode);
	}
	
	// Use this for initialization
	void Awake()
	{
		instance = this;
		// Fixed to android, so only the android branches of the request code are ever taken.
		requestOS = RequestOS.android;

		Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GoogleIABManager_purchaseCompleteAwaitingVerificationEvent;
		Prime31.GoogleIABManager.purchaseFailedEvent += GoogleIABManager_purchaseFailedEvent;
		Prime31.GoogleIABManager.purchaseSucceededEvent += GoogleIABManager_purchaseSucceded;
        Prime31.GoogleIABManager.queryInventoryFailedEvent += QueryAndroidInventoryFailed;
        Prime31.GoogleIABManager.queryInventorySucceededEvent += QueryAndroidInventorySuccessful;
	}
	
	public void CheckIfCanMakePayments()
	{
		StartCoroutine(CanMakePayments());
	}
	
	/// <summary>
	/// Sends a bodyless request to IAPISALIVEURL and reports true to CanMakePaymentsResponse only
	/// when it finishes with no error text.
	/// </summary>
	IEnumerator CanMakePayments ()
	{
		string requestString = URLBuilders.IAPISALIVEURL;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		
		switch(requestOS)
		{
		case RequestOS.iOS7:
		case RequestOS.iOS:
			headers.Add("Content-Type", "application/octet-stream");
			break;
		case RequestOS.android:
			headers.Add("Content-Type", "application/json");
			break;
		}
		
		WWW request = new WWW(requestString, null, headers);
		yield return request;
		
		HandleCanMakePaymentsRequest(request.error);
	}
	
	private void HandleCanMakePaymentsRequest(string error)
	{
		if (String.IsNullOrEmpty(error))
		{
			CanMakePaymentsResponse(true);
		}
		else
		{
			CanMakePaymentsResponse(false);
		}
	}
	
	[Skip]
	private void GoogleIABManager_purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
	    Debug.Log("TBD: VERIFY purchase with external server");

	    var aJson = SimpleJSON.JSON.Parse(purchaseData);
	    var receipt = purchaseData;

	    // purchaseState comes as a string in the JSON and is parsed to an int; a non-numeric value
	    // makes int.Parse throw.
	    var purchaseState = (string) aJson["purchaseState"];
	    int responseCode = int.Parse(purchaseState);

	    var transactionId = (string) aJson["orderId"];
	    var productId = (string) aJson["productId"];

	    // This path repeats the success branch of HandlePurchaseResponse: release the pending
	    // state, credit the item, then raise PurchaseDone.
	    if (skipAndroidIAPValidation) {
	        purchaseStarted = false;
	        UIUtil.Instance.SetWaitForInternet(false);
	        HandlePurchaseCleared (productId);
	        if (PurchaseDone != null) {
	            PurchaseDone ();
	        }
	    } else {
            // Otherwise the raw purchase JSON, its signature and the parsed state go to the
            // server, and HandlePurchaseResponse acts on the reply.
            StartCoroutine(RequestCoroutineAndroid(receipt, signature, responseCode, transactionId, productId));
	    }
	}
	
	private void GoogleIABManager_purchaseSucceded(Prime31.GooglePurchase purchase)
	{
		Debug.Log("purchase successful: " + purchase.productId);
	}
	
	private void GoogleIABManager_purchaseFailedEvent(string error, int nr)
	{
		if(nr == 7)
		{
			// Android code for purchase of non-consumable after restore is necessary
			HandlePurchaseFail(PurchaseError.AlreadyOwned);
		}
		else if(nr != -1005)
		{
			HandlePurchaseFail(PurchaseError.Failed);
		}
		else
		{
			// Code -1005 only releases the pending flag and the wait indicator, with no message,
			// sound or analytics event.
			purchaseStarted = false;
			UIUtil.Instance.SetWaitForInternet(false);
		}
	}
	
	private void HandlePurchaseFail(PurchaseError error)
	{
		// Every failure releases the one-purchase lock, so PurchaseProduct can start a new
		// purchase.
		purchaseStarted = false;
		UIUtil.Instance.SetWaitForInternet(false);
		
		if (error == PurchaseError.Failed)
		{
			UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("CANT_CONNECT_TO_STORE_KEY"), MessageBox.MessageBoxButton.okButton);
			AudioManager.instance.PlayErrorSound();
		}
		else if (error == PurchaseError.AlreadyOwned)
		{
			UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("ITEM_ALREADY_OWNED"), MessageBox.MessageBoxButton.okButton);
			AudioManager.instance.PlayErrorSound();
		}
		
		GameAnalytics.NewDesignEvent("payment:fail");
	}
	
	private void HandlePurchaseCleared(string productId)
	{
		// The indexer throws KeyNotFoundException for an id missing from iapItems. For example, an
		// item with amount 100 and price 2 raises receivedStat by 100, lowers spentStat by 2, and
		// raises the "AC_" stat by 100 if it exists.
		ShopItem item = iapItems [productId];
		StatsManager.IncStat(item.receivedStat, item.amount);
		StatsManager.IncStat(item.spentStat, -item.price);
		if (StatsManager.HasStat("AC_" + item.receivedStat)) // alltime spent
		{
			StatsManager.IncStat("AC_" + item.receivedStat, item.amount);
		}
		
		// Revenue is reported to GameAnalytics only outside sandbox mode.
		if (!sandboxMode)
			GA_Business.NewEvent (item.currencyCode, item.price, "currencypacks", item.id, "shop");
		
		// Refreshes currency displays; each is skipped when its panel has no instance.
		if (UIShopManager.Instance != null)
			UIShopManager.Instance.CountDownGems();
		
		if (CharacterSelPanel.Instance != null)
			CharacterSelPanel.Instance.amountLabel.Refresh();
	}
	
    [Skip]
	private IEnumerator RequestCoroutineAndroid(string receipt, string signature, int responseCode, string transactionId, string productId)
    {
        var headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");

        // Same URL as the android branch of CreateRequestString. The body is the JSON-encoded
        // receipt, signature and state, as UTF-8 bytes.
        string url = String.Format("{0}{1}?applicationId={2}", URLBuilders.IAPURL, requestOS.ToString (), APPLICATION_ID);
        string message = Prime31.Json.encode(new PurchaseRequestObject<string, string, int>(receipt, signature, responseCode));
        byte[] data = Encoding.UTF8.GetBytes(message);

        WWW request = new WWW(url, data, headers);

        yield return request;

        HandlePurchaseResponse(transactionId, productId, request.error, request.responseHeaders);
    }
	
	private IEnumerator RequestCoroutine(string[] data)
	{
		// data holds the base64 receipt, transaction id and product id in that order. The receipt
		// is decoded and posted as raw bytes, and invalid base64 throws FormatException.
		byte[] receipt = Convert.FromBase64String(data[0]);
		string transactionId = data[1];
		string productId = data[2];
		
		Dictionary<string, string> headers = new Dictionary<string, string>();
		
		switch(requestOS)
		{
		case RequestOS.iOS7:
		case RequestOS.iOS:
			headers.Add("Content-Type", "application/octet-stream");
			break;
		case RequestOS.android:
			headers.Add("Content-Type", "application/json");
			break;
		}
		
		string requestString = CreateRequestString(transactionId);
		WWW request = new WWW(requestString, receipt, headers);
		yield return request;

		HandlePurchaseResponse(transactionId, productId, request.error, request.responseHeaders);
	}
	
	[Skip]
	public void HandlePurchaseResponse (string transactionId, string productIdentifier, string error, Dictionary<string,string> responseHeaders)
	{
		// The pending state is released before branching, so every outcome ends the wait.
		purchaseStarted = false;
		UIUtil.Instance.SetWaitForInternet(false);
		
		if(String.IsNullOrEmpty(error))
		{
			HandlePurchaseCleared (productIdentifier);
			
			if (PurchaseDone != null)
			{
				PurchaseDone();
			}
		}
		else 
		{
			if (PurchaseCancelled != null)
			{
				PurchaseCancelled();
			}					
			// Only status 400 returns early with the invalid-receipt message. Any other status
			// falls through to the generic store error, error sound and failure event, and a
			// non-numeric status makes int.Parse throw.
			if(responseHeaders.ContainsKey(STATUS_RESPONSE_HEADER)) 
			{				
				int statusCode = int.Parse(responseHeaders[STATUS_RESPONSE_HEADER]);
				
				if(statusCode == 400)
				{
					// Receipt validation json is broken
					UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("RECEIPT_INVALID"), MessageBox.MessageBoxButton.okButton);
					return;
				}
			}
			else 
			{
				Debug.Log("## Response is missing STATUS_RESPONSE_HEADER");
				UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("CANT_CONNECT_TO_STORE_KEY"), MessageBox.MessageBoxButton.okButton);
			}
			
			UIUtil.ShowMessageBox(Localization.Get("OUPS_KEY"), Localization.Get("CANT_CONNECT_TO_STORE_KEY"), MessageBox.MessageBoxButton.okButton);
			AudioManager.instance.PlayErrorSound();
			GameAnalytics.NewDesignEvent("payment:fail");
		}
	}
		
	void OnDestroy()
	{
        Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= GoogleIABManager_purchaseCompleteAwaitingVerificationEvent;
        Prime31.GoogleIABManager.purchaseFailedEvent -= GoogleIABManager_purchaseFailedEvent;
        Prime31.GoogleIABManager.purchaseSucceededEvent -= GoogleIABManager_purchaseSucceded;
        Prime31.GoogleIABManager.queryInventoryFailedEvent -= QueryAndroidInventoryFailed;
	}
	
	// Need to be used to init IAP at the start of each session
	public void InitIAP()
	{
		string key_2 = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		Prime31.IAP.init(key_2);
	}

	public void SetIAPShopItems (List<ShopItem> items) {

		for (int i = 0; i < items.Count; i++) {
			// Add throws ArgumentException for an id already present, including one added by an
			// earlier call.
			iapItems.Add(items[i].id, items[i]);
		}
	}
	
	// This function will send a request to Apple or Google Play to gather data about purchasable items (these are all items set on ShopInfo.xml that are also defined on IAP)
	public void RequestProductData(System.Action requestFinished = null) {

		// No iternet we don't need to request anything
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			
			// With no network it returns before touching the arrays, the plugin or
			// HandleNewIAPList, and requestFinished is never called.
			return;
		}

		iosProductIds = null;
		androidSkus = null;
		
		List<string> itemIds = new List<string>(iapItems.Keys);

		// The SKUs are every id currently in iapItems.
		androidSkus = itemIds.ToArray();

		// On a null list the items keep their existing data, but requestFinished is still called.
		Prime31.IAP.requestProductData(iosProductIds, androidSkus, (List<IAPProduct> productList) => {
			Utils.logObject(productList);
			
			if(productList == null)
			{
				Debug.Log("   #### PRODUCT LIST IS NULL");
			}

			if (productList != null) {
				UpdateShopItemsWithIAPInfo (productList);
			}
			
			if (requestFinished != null) {
				requestFinished();
			}
		});

        // Runs as soon as the request is issued rather than inside the callback, so it reads
        // updateSuccessful as it stands at that moment.
        HandleNewIAPList();
	}
	
	private void UpdateShopItemsWithIAPInfo(List<IAPProduct> products) {
		
		// Update localization on all items (on success) and append them to the iap_dictionary
		List<ShopItem> newList = new List<ShopItem>();
		for (int i = 0; i < products.Count; i++) {

			IAPProduct product = products[i];
			
			if (iapItems.ContainsKey(product.productId)) {
				
				ShopItem item = iapItems[product.productId];
				item.description = product.description;
				item.name = product.title;
				// Removes the currency code from the store's price text. For example, price "4.99
				// EUR" with code "EUR" gives "4.99 " (the space remains) and the symbol "€".
				item.localizedPrice = product.price.Replace(product.currencyCode, string.Empty);
				item.localizedSymbol = GetProductSymbol(product.currencyCode);
				item.currencyCode = product.currencyCode;
				
				newList.Add(item);
			}
		}
		
		//clear existing list
		iapItems.Clear ();
		
		//add to new list
		foreach (ShopItem sItem in newList)
		{
			// Items the store did not return are dropped, so GetIAPShopItemInfo then returns null
			// for them and HandlePurchaseCleared throws.
			iapItems.Add (sItem.id, sItem);
		}
		
		updateSuccessful = true;
	}
	
	// This will purchase a specific item via IAP
	public void PurchaseProduct(string productIdentifier, int quantity = 1) {
		
		// The wait indicator and start event run even while a purchase is pending; in that case
		// the call does nothing more.
		UIUtil.Instance.SetWaitForInternet(true);
		GameAnalytics.NewDesignEvent("payment:start");
		
		// Only one purchase may be pending at a time
		if (!purchaseStarted) {
			
			purchaseStarted = true;

			// Items in category RESTORABLE_ANDROID or RESTORABLE_IOS are bought as
			// non-consumables, and everything else as consumables.
			if (ShopManager.Instance.GetItem (productIdentifier).category.Equals("RESTORABLE_ANDROID") || ShopManager.Instance.GetItem (productIdentifier).category.Equals("RESTORABLE_IOS"))
			{
				Prime31.IAP.purchaseNonconsumableProduct (productIdentifier, null);
			}
			else
			{
				Prime31.IAP.purchaseConsumableProduct (productIdentifier, null);
			}
		}
	}

	public ShopItem GetIAPShopItemInfo(string itemId) {
		
		if (iapItems.ContainsKey(itemId)) {
			return iapItems[itemId];
		}
		
		return null;
	}
	
	public void HandleNewIAPList() {

		itemsLoaded = true;

		// Stores Time.time after a successful update and -1 otherwise, then resets the flag so
		// each update is counted only once.
		if (updateSuccessful) {
			IAPListInfo.instance.lastListReceivedTime = Time.time;
		}
		
		else {
			IAPListInfo.instance.lastListReceivedTime = -1f;
		}

		updateSuccessful = false;
	}
	
	public string GetProductSymbol(string code) {
		
		string symbol = string.Empty;
		// Maps a few currency codes to a symbol and returns any other code unchanged. For example,
		// "SEK" gives "k" and "CHF" gives "CHF".
		switch (code) {
		case "USD":
		case "AUD":
		case "CAD":
			symbol = "$";
			break;
		case "EUR":
			symbol = "€";
			break;
		case "GBP":
		case "EGP":
			symbol = "£";
			break;
		case "JPY":
			symbol = "¥";
			break;
		case "RUB":
			symbol = "р";
			break;
		case "SEK":
		case "DKK":
			symbol = "k";
			break;
		case "CZK":
			symbol = "K";
			break;
		case "HUF":
			symbol = "F";
			break;
		default:
			symbol = code;
			break;
		}

		return symbol;
	}
	
	// Call this method after Start (right after loading the scene)
	public void RestoreIAP(System.Action<string> callBack, System.Action itemNotOwnedCallBack, string productId = null)
	{
		// When productId is given, the plugin's Android purchased list is checked right away, and
		// itemNotOwnedCallBack must be non-null for the not-owned case.
		Prime31.IAP.restoreCompletedTransactions (callBack);
		
		if (productId != null)
		{
			if(HasPurchasedAndroidItem (productId))
			{
				callBack.Invoke(productId);
			}
			else
			{
				itemNotOwnedCallBack.Invoke();
			}
		}
	}
}
