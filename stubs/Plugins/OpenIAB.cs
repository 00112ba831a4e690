/*
 * Stand-in for the OpenIAB billing plug-in: namespace OnePF (OpenIAB, Options, OptionsVerifyMode,
 * SearchStrategy, OpenIAB_Android, OpenIAB_iOS, Inventory, SkuDetails, Purchase) and the global
 * OpenIABEventManager with the static events the game subscribes to. The store answers at once:
 * init succeeds (billingSupportedEvent), queryInventory reports an empty inventory, every purchase
 * is not paid (purchaseFailedEvent), a consume succeeds, restoreTransactions restores nothing.
 * Each call is logged.
 *
 * A purchase, an inventory or a restored item reaches the game only the way the native store
 * sends it: as a message to an OpenIABEventManager component (GameObject.SendMessage):
 *   OnPurchaseSucceeded(json)        purchase JSON: {"sku":"..."}
 *   OnQueryInventorySucceeded(json)  {"purchaseMap":{"<sku>":{purchase}},"skuMap":{"<sku>":{"sku":"...","price":"..."}}}
 *   OnTransactionRestored(sku)
 * The stand-in itself never sends them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode { VERIFY_EVERYTHING }

	public enum SearchStrategy { INSTALLER_THEN_BEST_FIT }

	public class Options
	{
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public OptionsVerifyMode verifyMode;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		public SearchStrategy storeSearchStrategy;
	}

	public class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
		public const string STORE_AMAZON = "com.amazon.apps";
	}

	public class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}

	public class Purchase
	{
		internal Purchase(string json)
		{
			this.Sku = (string)JObject.Parse(json)["sku"];
		}

		public string Sku { get; private set; }

		public override string ToString()
		{
			return "SKU:" + this.Sku;
		}
	}

	public class SkuDetails
	{
		internal SkuDetails(string json)
		{
			JObject obj = JObject.Parse(json);
			this.Sku = (string)obj["sku"];
			this.Price = (string)obj["price"];
		}

		public string Sku { get; private set; }
		public string Price { get; private set; }
	}

	public class Inventory
	{
		private readonly List<Purchase> purchases = new List<Purchase>();
		private readonly List<SkuDetails> skus = new List<SkuDetails>();

		internal Inventory()
		{
		}

		internal Inventory(string json)
		{
			JObject obj = JObject.Parse(json);
			JObject purchaseMap = obj["purchaseMap"] as JObject;
			if (purchaseMap != null)
			{
				foreach (JProperty p in purchaseMap.Properties())
					this.purchases.Add(new Purchase(p.Value.ToString()));
			}
			JObject skuMap = obj["skuMap"] as JObject;
			if (skuMap != null)
			{
				foreach (JProperty p in skuMap.Properties())
					this.skus.Add(new SkuDetails(p.Value.ToString()));
			}
		}

		public List<SkuDetails> GetAllAvailableSkus()
		{
			return new List<SkuDetails>(this.skus);
		}

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(this.purchases);
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("Inventory: purchases");
			foreach (Purchase p in this.purchases)
				builder.Append(" " + p.Sku);
			builder.Append("; skus");
			foreach (SkuDetails s in this.skus)
				builder.Append(" " + s.Sku + "=" + s.Price);
			return builder.ToString();
		}
	}

	public class OpenIAB
	{
		public static void init(Options options)
		{
			Debug.Log("OpenIAB.init: billing supported");
			OpenIABEventManager.BillingSupported();
		}

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			Debug.Log("OpenIAB.mapSku " + sku + " " + storeName + " " + storeSku);
		}

		public static void queryInventory(string[] skus)
		{
			Debug.Log("OpenIAB.queryInventory " + string.Join(",", skus) + ": nothing owned");
			OpenIABEventManager.QueryInventorySucceeded(new Inventory());
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			Debug.Log("OpenIAB.purchaseProduct " + sku + ": not paid");
			OpenIABEventManager.PurchaseFailed(1, "User cancelled: not paid");
		}

		public static void consumeProduct(Purchase purchase)
		{
			Debug.Log("OpenIAB.consumeProduct " + purchase.Sku);
			OpenIABEventManager.ConsumePurchaseSucceeded(purchase);
		}

		public static void restoreTransactions()
		{
			Debug.Log("OpenIAB.restoreTransactions: nothing restored");
		}
	}
}

public class OpenIABEventManager : MonoBehaviour
{
	public static event Action billingSupportedEvent;
	public static event Action<OnePF.Inventory> queryInventorySucceededEvent;
	public static event Action<OnePF.Purchase> purchaseSucceededEvent;
	public static event Action<int, string> purchaseFailedEvent;
	public static event Action<OnePF.Purchase> consumePurchaseSucceededEvent;
	public static event Action<string> transactionRestoredEvent;
	// Raised by a store that fails, which the stand-in never does.
#pragma warning disable 0067
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 0067

	// Messages from the native store (see the top of this file).
	private void OnQueryInventorySucceeded(string json)
	{
		Debug.Log("OpenIABEventManager.OnQueryInventorySucceeded " + json);
		QueryInventorySucceeded(new OnePF.Inventory(json));
	}

	private void OnPurchaseSucceeded(string json)
	{
		Debug.Log("OpenIABEventManager.OnPurchaseSucceeded " + json);
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(new OnePF.Purchase(json));
	}

	private void OnTransactionRestored(string sku)
	{
		Debug.Log("OpenIABEventManager.OnTransactionRestored " + sku);
		if (transactionRestoredEvent != null)
			transactionRestoredEvent(sku);
	}

	// The stand-in store's own answers.
	internal static void BillingSupported()
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent();
	}

	internal static void QueryInventorySucceeded(OnePF.Inventory inventory)
	{
		if (queryInventorySucceededEvent != null)
			queryInventorySucceededEvent(inventory);
	}

	internal static void PurchaseFailed(int error, string message)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(error, message);
	}

	internal static void ConsumePurchaseSucceeded(OnePF.Purchase purchase)
	{
		if (consumePurchaseSucceededEvent != null)
			consumePurchaseSucceededEvent(purchase);
	}
}
