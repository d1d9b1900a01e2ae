// Stand-in for the Prime31 billing plug-ins (Prime31.IAP, GoogleIAB, GoogleIABManager and their data types): no network is used; purchases answer unpaid unless a test set them; each purchase asked is logged; owned non-consumables are kept in owned.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Purchases finish before the call returns. An unset or false test result fails with response
	/// 3, and buying an owned non-consumable again fails with 7; a failure raises purchaseFailed
	/// and then gives the handler false. A success adds a non-consumable to androidPurchasedItems
	/// and rewrites owned.json, raises purchaseCompleteAwaitingVerification with a numbered order
	/// and an empty signature, then purchaseSucceeded, then the handler. Call init first, or a
	/// purchase overwrites owned.json without the items already owned.
	/// </summary>
	public static class IAP
	{
		public static List<GooglePurchase> androidPurchasedItems = new List<GooglePurchase>();
		static readonly Dictionary<string, bool> results = new Dictionary<string, bool>();
		static int orders;

		/// <summary>
		/// Test hook: whether a purchase of this product goes through (default: it does not, nothing is paid).
		/// </summary>
		public static void SetPurchaseResultForTest(string productId, bool succeeds)
		{
			results[productId] = succeeds;
		}

		static string OwnedFile { get { return Path.Combine(Application.persistentDataPath, "owned.json"); } }

		/// <summary>
		/// Connects to the store, which knows what the account owns: the non-consumables kept in the save folder.
		/// </summary>
		public static void init(string androidPublicKey)
		{
			androidPurchasedItems = File.Exists(OwnedFile)
				? JsonSerializer.Deserialize<string[]>(File.ReadAllText(OwnedFile)).Select(id => new GooglePurchase { productId = id }).ToList()
				: new List<GooglePurchase>();
		}

		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			// Every SKU comes back with its id as title, an empty description and a fixed 0.99 USD
			// price, and iOS identifiers are ignored; the real store reports each product's listed
			// details.
			completionHandler((androidSkus ?? new string[0]).Select(id => new IAPProduct { productId = id, title = id, description = string.Empty, price = "0.99", currencyCode = "USD" }).ToList());
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(productId, true, completionHandler);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			Purchase(productId, false, completionHandler);
		}

		static void Purchase(string productId, bool consumable, Action<bool, string> completionHandler)
		{
			bool paid;
			results.TryGetValue(productId, out paid);
			Debug.Log("Billing: purchase of " + productId + " asked" + (paid ? "" : ", not paid"));
			string error = !paid ? "Billing service unavailable on device." : !consumable && androidPurchasedItems.Exists(p => p.productId == productId) ? "Item Already Owned" : null;
			if (error != null)
			{
				GoogleIABManager.purchaseFailed(error, paid ? 7 : 3);
				if (completionHandler != null)
					completionHandler(false, error);
				return;
			}
			GooglePurchase purchase = new GooglePurchase { productId = productId };
			if (!consumable)
			{
				androidPurchasedItems.Add(purchase);
				Directory.CreateDirectory(Application.persistentDataPath);
				File.WriteAllText(OwnedFile, JsonSerializer.Serialize(androidPurchasedItems.Select(p => p.productId)));
			}
			orders++;
			GoogleIABManager.purchaseCompleteAwaitingVerification(Json.encode(new Dictionary<string, object> {
				{ "orderId", "order." + orders }, { "productId", productId }, { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 }, { "purchaseToken", "token." + orders } }), string.Empty);
			GoogleIABManager.purchaseSucceeded(purchase);
			if (completionHandler != null)
				completionHandler(true, null);
		}

		public static void restoreCompletedTransactions(Action<string> completionHandler)
		{
			foreach (GooglePurchase purchase in androidPurchasedItems.ToList())
				completionHandler(purchase.productId);
		}
	}

	public class IAPProduct
	{
		public string productId;
		public string title;
		public string price;
		public string description;
		public string currencyCode;
	}

	public static class GoogleIAB
	{
		public static void queryInventory(string[] skus)
		{
			GoogleIABManager.queryInventorySucceeded(IAP.androidPurchasedItems.Where(p => skus.Contains(p.productId)).ToList(), new List<GoogleSkuInfo>());
		}
	}

	public static class GoogleIABManager
	{
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;

		internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }
		internal static void purchaseCompleteAwaitingVerification(string purchaseData, string signature) { purchaseCompleteAwaitingVerificationEvent?.Invoke(purchaseData, signature); }
		internal static void purchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
		internal static void purchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
	}

	public class GooglePurchase
	{
		public string productId;
	}

	public class GoogleSkuInfo
	{
	}
}
