/*
 * Stand-in for the Amazon In-App Purchasing v2 plug-in (namespace com.amazon.device.iap.cpt):
 * IAmazonIapV2 from AmazonIapV2Impl.Instance with the two response listeners, GetPurchaseUpdates,
 * Purchase and NotifyFulfillment, and the input, output and response types they use. The store
 * answers every purchase as not paid (status "FAILED") and reports no owned items; the listeners
 * are called back at once. Each call is logged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.amazon.device.iap.cpt
{
	public delegate void GetPurchaseUpdatesResponseDelegate(GetPurchaseUpdatesResponse eventName);

	public delegate void PurchaseResponseDelegate(PurchaseResponse eventName);

	public class ResetInput
	{
		public bool Reset { get; set; }
	}

	public class SkuInput
	{
		public string Sku { get; set; }
	}

	public class NotifyFulfillmentInput
	{
		public string ReceiptId { get; set; }
		public string FulfillmentResult { get; set; }
	}

	public class RequestOutput
	{
		public string RequestId { get; set; }
	}

	public class AmazonUserData
	{
		public string UserId { get; set; }
		public string Marketplace { get; set; }
	}

	public class PurchaseReceipt
	{
		public string ReceiptId { get; set; }
		public string Sku { get; set; }
		public string ProductType { get; set; }
	}

	public class GetPurchaseUpdatesResponse
	{
		public string RequestId { get; set; }
		public AmazonUserData AmazonUserData { get; set; }
		public List<PurchaseReceipt> Receipts { get; set; }
		public string Status { get; set; }
		public bool HasMore { get; set; }
	}

	public class PurchaseResponse
	{
		public string RequestId { get; set; }
		public AmazonUserData AmazonUserData { get; set; }
		public PurchaseReceipt PurchaseReceipt { get; set; }
		public string Status { get; set; }
	}

	public interface IAmazonIapV2
	{
		RequestOutput GetPurchaseUpdates(ResetInput resetInput);
		RequestOutput Purchase(SkuInput skuInput);
		void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput);
		void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate);
		void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate);
	}

	public class AmazonIapV2Impl : IAmazonIapV2
	{
		private static AmazonIapV2Impl instance;
		private readonly List<GetPurchaseUpdatesResponseDelegate> purchaseUpdatesListeners = new List<GetPurchaseUpdatesResponseDelegate>();
		private readonly List<PurchaseResponseDelegate> purchaseListeners = new List<PurchaseResponseDelegate>();
		private int requests;

		private AmazonIapV2Impl()
		{
		}

		public static IAmazonIapV2 Instance
		{
			get
			{
				if (instance == null)
					instance = new AmazonIapV2Impl();
				return instance;
			}
		}

		private string NextRequestId()
		{
			this.requests++;
			return "request-" + this.requests;
		}

		private static AmazonUserData User()
		{
			return new AmazonUserData { UserId = "user", Marketplace = "local" };
		}

		/// <summary>
		/// resetInput is ignored here; in the real plug-in, Reset set to true asks for every
		/// receipt from the beginning instead of only those since the last call.
		/// </summary>
		public RequestOutput GetPurchaseUpdates(ResetInput resetInput)
		{
			string id = this.NextRequestId();
			Debug.Log("AmazonIapV2.GetPurchaseUpdates " + id + ": nothing owned");
			// The listeners run inside this call, before the RequestId is returned to the caller.
			// The real plug-in answers later through a native callback, so code that stores the
			// RequestId first in order to match the answer receives the answer before it has
			// stored anything.
			this.PurchaseUpdatesResponseReceived(new GetPurchaseUpdatesResponse
			{
				RequestId = id,
				AmazonUserData = User(),
				Receipts = new List<PurchaseReceipt>(),
				Status = "SUCCESSFUL",
				HasMore = false
			});
			return new RequestOutput { RequestId = id };
		}

		public RequestOutput Purchase(SkuInput skuInput)
		{
			string id = this.NextRequestId();
			Debug.Log("AmazonIapV2.Purchase " + skuInput.Sku + " " + id + ": not paid");
			this.PurchaseResponseReceived(new PurchaseResponse
			{
				RequestId = id,
				AmazonUserData = User(),
				PurchaseReceipt = new PurchaseReceipt { Sku = skuInput.Sku },
				Status = "FAILED"
			});
			return new RequestOutput { RequestId = id };
		}

		public void NotifyFulfillment(NotifyFulfillmentInput notifyFulfillmentInput)
		{
			Debug.Log("AmazonIapV2.NotifyFulfillment " + notifyFulfillmentInput.ReceiptId + " " + notifyFulfillmentInput.FulfillmentResult);
		}

		public void AddGetPurchaseUpdatesResponseListener(GetPurchaseUpdatesResponseDelegate responseDelegate)
		{
			Debug.Log("AmazonIapV2.AddGetPurchaseUpdatesResponseListener");
			this.purchaseUpdatesListeners.Add(responseDelegate);
		}

		public void AddPurchaseResponseListener(PurchaseResponseDelegate responseDelegate)
		{
			Debug.Log("AmazonIapV2.AddPurchaseResponseListener");
			this.purchaseListeners.Add(responseDelegate);
		}

		// The store's answers reach the listeners here; a test playing the store may call these
		// (by reflection) with a response of its own.
		private void PurchaseUpdatesResponseReceived(GetPurchaseUpdatesResponse response)
		{
			foreach (GetPurchaseUpdatesResponseDelegate listener in this.purchaseUpdatesListeners.ToArray())
				listener(response);
		}

		private void PurchaseResponseReceived(PurchaseResponse response)
		{
			foreach (PurchaseResponseDelegate listener in this.purchaseListeners.ToArray())
				listener(response);
		}
	}
}
