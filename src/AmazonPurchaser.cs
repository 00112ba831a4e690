/*
 * Buys products through the Amazon IAP service and fulfills them. Start registers the two response
 * handlers and asks for purchase updates. Purchase asks for updates again and then starts a
 * purchase for a SKU. Each response is matched against PluginInterface.products by amazonSKU, and
 * a match both runs that product's onPurchase and reports the receipt to the service as FULFILLED.
 */
using com.amazon.device.iap.cpt;
using System.Collections.Generic;
using UnityEngine;
public class AmazonPurchaser : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the latest instance; nothing else assigns it.
	/// </summary>
	public static AmazonPurchaser Instance;
	private IAmazonIapV2 iapService = AmazonIapV2Impl.Instance;
	private void EventHandler1(GetPurchaseUpdatesResponse args)
	{
		string requestID = args.RequestId;
		string userID = args.AmazonUserData.UserId;
		string mArket = args.AmazonUserData.Marketplace;
		List<PurchaseReceipt> receipt = args.Receipts;
		string status = args.Status;
		bool hasmore = args.HasMore;
		// Receipts with no matching SKU are left unfulfilled. If several products share a SKU,
		// each one runs onPurchase and the receipt is reported once per match.
		foreach (PurchaseReceipt item in receipt)
		{
			foreach (PluginInterface.AVIAP p in PluginInterface.products)
			{
				if (p.amazonSKU == item.Sku)
				{
					NotifyFulfillmentInput input = new NotifyFulfillmentInput();
					input.ReceiptId = item.ReceiptId;
					input.FulfillmentResult = "FULFILLED";
					iapService.NotifyFulfillment(input);
					p.onPurchase();
				}
			}
		}
		// More results are pending, so the next page is requested, and its response comes back
		// through this same handler.
		if (hasmore)
		{
			ResetInput input2 = new ResetInput();
			input2.Reset = false;
			iapService.GetPurchaseUpdates(input2);
		}
	}
	private void EventHandler2(PurchaseResponse args)
	{
		string requestID = args.RequestId;
		string userID = args.AmazonUserData.UserId;
		string mArket = args.AmazonUserData.Marketplace;
		string sku = args.PurchaseReceipt.Sku;
		string productType = args.PurchaseReceipt.ProductType;
		string status = args.Status;
		string ReceiptId = args.PurchaseReceipt.ReceiptId;
		// Any other status leaves the products untouched and sends no fulfillment.
		if (status == "SUCCESSFUL")
		{
			foreach (PluginInterface.AVIAP p in PluginInterface.products)
			{
				if (p.amazonSKU == sku)
				{
					p.onPurchase();
					NotifyFulfillmentInput input = new NotifyFulfillmentInput();
					input.ReceiptId = ReceiptId;
					input.FulfillmentResult = "FULFILLED";
					iapService.NotifyFulfillment(input);
				}
			}
		}
	}
	private void Awake()
	{
		Instance = this;
	}
	private void Start()
	{
		iapService.AddGetPurchaseUpdatesResponseListener(EventHandler1);
		iapService.AddPurchaseResponseListener(EventHandler2);
		iapService = AmazonIapV2Impl.Instance;
		ResetInput input = new ResetInput();
		input.Reset = false;
		iapService.GetPurchaseUpdates(input);
	}
	public void Purchase(string sku)
	{
		iapService = AmazonIapV2Impl.Instance;
		ResetInput input = new ResetInput();
		input.Reset = false;
		iapService.GetPurchaseUpdates(input);
		SkuInput inputSku = new SkuInput();
		inputSku.Sku = sku;
		RequestOutput requestId = iapService.Purchase(inputSku);
		string id = requestId.RequestId;
	}
}
