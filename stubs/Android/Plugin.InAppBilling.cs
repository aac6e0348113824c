// Stand-in for the Plugin.InAppBilling NuGet package (Plugin.InAppBilling + .Abstractions): a billing
// service where every connect succeeds and every purchase answers "not purchased" (null). Only a
// test's own call to CrossInAppBilling.ApproveNextPurchase makes the next purchase of a product succeed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling.Abstractions
{
	/// <summary>Kind of product bought.</summary>
	public enum ItemType { InAppPurchase, Subscription }

	/// <summary>State of a purchase.</summary>
	public enum PurchaseState { Purchased, Canceled, Refunded, Purchasing, Failed, Restored, Deferred, PaymentPending, Unknown }

	/// <summary>A completed purchase.</summary>
	public class InAppBillingPurchase
	{
		/// <summary>The order id.</summary>
		public string Id { get; set; }
		/// <summary>The purchase token.</summary>
		public string PurchaseToken { get; set; }
		/// <summary>The product bought.</summary>
		public string ProductId { get; set; }
		/// <summary>The purchase state.</summary>
		public PurchaseState State { get; set; }
	}

	/// <summary>The billing service.</summary>
	public interface IInAppBilling
	{
		/// <summary>Connects to the store; true when connected.</summary>
		Task<bool> ConnectAsync();
		/// <summary>Disconnects from the store.</summary>
		Task DisconnectAsync();
		/// <summary>Buys ProductId; null when the purchase did not complete.</summary>
		Task<InAppBillingPurchase> PurchaseAsync(string ProductId, ItemType ItemType, string Payload);
	}
}

namespace Plugin.InAppBilling
{
	/// <summary>Gives the billing service.</summary>
	public static class CrossInAppBilling
	{
		private static readonly InAppBillingImplementation _Current = new InAppBillingImplementation();

		/// <summary>The billing service.</summary>
		public static IInAppBilling Current => _Current;

		/// <summary>For a test: the next PurchaseAsync of ProductId (once) completes as Purchased.</summary>
		public static void ApproveNextPurchase(string ProductId)
		{
			lock (InAppBillingImplementation.Approved) InAppBillingImplementation.Approved.Add(ProductId);
		}
	}

	/// <summary>The Android billing service: no purchase completes unless a test approved it.</summary>
	public class InAppBillingImplementation : IInAppBilling
	{
		internal static readonly List<string> Approved = new List<string>();

		/// <summary>Hands a billing activity result on (nothing to do here).</summary>
		public static void HandleActivityResult(int RequestCode, Result ResultCode, Intent Data) { }

		/// <summary>Always connects.</summary>
		public Task<bool> ConnectAsync() => Task.FromResult(true);

		/// <summary>Disconnects.</summary>
		public Task DisconnectAsync() => Task.FromResult(true);

		/// <summary>Null (not purchased), unless ApproveNextPurchase(ProductId) was called.</summary>
		public Task<InAppBillingPurchase> PurchaseAsync(string ProductId, ItemType ItemType, string Payload)
		{
			lock (Approved)
			{
				if (!Approved.Remove(ProductId)) return Task.FromResult<InAppBillingPurchase>(null);
			}
			return Task.FromResult(new InAppBillingPurchase
			{
				Id = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 20),
				PurchaseToken = Guid.NewGuid().ToString("N"),
				ProductId = ProductId,
				State = PurchaseState.Purchased
			});
		}
	}
}
