/*
 * Wraps an in-app billing service connection so callers get one stable set of billing events and
 * calls. When the connection reports it is connected, the constructor's handler takes the
 * connection's current BillingHandler and forwards its eight events through this class's Raise
 * methods. On disconnect it unhooks them and clears the field. Query, buy, get and consume calls
 * go straight to the connection's BillingHandler. HandleActivityResult parses the purchase
 * returned in an activity result, checks it and reports the outcome through the same events.
 */
using System;
using ActionLib.Common.Logging;
using Android.Content;
using Xamarin.InAppBilling;
using Xamarin.InAppBilling.Utilities;
using Result = Android.App.Result;

namespace ActionLib.Services.AppPurchases.Android
{
	internal class InAppBillingHandlerCover : IInAppBillingHandler
	{
		public delegate void OnProductPurchasedDelegate(string sku);

		public delegate void OnProductPurchaseCompletedDelegate(int response, Purchase purchase);

		public delegate void OnProductPurchaseErrorDelegate(int responseCode, string sku);

		public delegate void OnPurchaseFailedValidationDelegate(Purchase purchase);

		public delegate void OnGetProductsErrorDelegate(int responseCode, global::Android.OS.Bundle ownedItems);

		public delegate void OnInvalidOwnedItemsBundleReturnedDelegate(global::Android.OS.Bundle ownedItems);

		public delegate void OnPurchaseConsumedDelegate(string token);
		public delegate void OnPurchaseConsumedErrorDelegate(int responseCode, string token);

		protected static readonly Logger logger = Logger.create<InAppBillingHandlerCover>();


		public event OnGetProductsErrorDelegate OnGetProductsError;
		public event OnInvalidOwnedItemsBundleReturnedDelegate OnInvalidOwnedItemsBundleReturned;
		public event OnProductPurchaseErrorDelegate OnProductPurchasedError;
		public event OnPurchaseFailedValidationDelegate OnPurchaseFailedValidation;
		public event OnProductPurchasedDelegate OnProductPurchased;
		public event OnProductPurchaseCompletedDelegate OnProductPurchaseCompleted;
		public event OnPurchaseConsumedErrorDelegate OnPurchaseConsumedError;
		public event OnPurchaseConsumedDelegate OnPurchaseConsumed;

		private readonly InAppBillingServiceConnection _service;
		private InAppBillingHandler _billingHandler;

		public InAppBillingHandlerCover(InAppBillingServiceConnection service)
		{
			_service = service;
			// The handler is read when the connection reports it is connected, so forwarding
			// follows whichever handler the service holds at that moment, and a later connect
			// subscribes again.
			_service.OnConnected += (() =>
			{
				_billingHandler = _service.BillingHandler;
				_billingHandler.OnGetProductsError += RaiseOnGetProductsError;
				_billingHandler.OnInvalidOwnedItemsBundleReturned += RaiseOnInvalidOwnedItemsBundleReturned;
				_billingHandler.OnProductPurchaseCompleted += RaiseOnProductPurchaseCompleted;
				_billingHandler.OnProductPurchased += RaiseOnProductPurchased;
				_billingHandler.OnProductPurchasedError += RaiseOnProductPurchasedError;
				_billingHandler.OnPurchaseConsumed += RaiseOnPurchaseConsumed;
				_billingHandler.OnPurchaseConsumedError += RaiseOnPurchaseConsumedError;
				_billingHandler.OnPurchaseFailedValidation += RaiseOnPurchaseFailedValidation;
			});

			// Unsubscribes the same method groups added above so the old handler no longer reaches
			// this object's events, then nulls the field to mark that nothing is hooked.
			_service.OnDisconnected += (() =>
			{
				_billingHandler.OnGetProductsError -= RaiseOnGetProductsError;
				_billingHandler.OnInvalidOwnedItemsBundleReturned -= RaiseOnInvalidOwnedItemsBundleReturned;
				_billingHandler.OnProductPurchaseCompleted -= RaiseOnProductPurchaseCompleted;
				_billingHandler.OnProductPurchased -= RaiseOnProductPurchased;
				_billingHandler.OnProductPurchasedError -= RaiseOnProductPurchasedError;
				_billingHandler.OnPurchaseConsumed -= RaiseOnPurchaseConsumed;
				_billingHandler.OnPurchaseConsumedError -= RaiseOnPurchaseConsumedError;
				_billingHandler.OnPurchaseFailedValidation -= RaiseOnPurchaseFailedValidation;
				_billingHandler = null;
			});
		}


		/// <summary>
		/// Reads _service.BillingHandler directly rather than the cached _billingHandler, so these
		/// calls do not depend on the OnConnected handler having run.
		/// </summary>
		public System.Threading.Tasks.Task<System.Collections.Generic.IList<Product>> QueryInventoryAsync(
			System.Collections.Generic.IList<string> skuList,
			string itemType)
		{
			return _service.BillingHandler.QueryInventoryAsync(skuList, itemType);
		}

		public void BuyProduct(string sku, string itemType, string payload)
		{
			_service.BillingHandler.BuyProduct(sku, itemType, payload);
		}

		public void BuyProduct(Product product)
		{
			_service.BillingHandler.BuyProduct(product);
		}

		public void HandleActivityResult(int requestCode, Result resultCode, Intent data)
		{
			// Only results carrying request code 1001 and a non-null intent are handled; any other
			// activity result returns without raising an event.
			if ((requestCode != 1001) || (data == null))
			{
				return;
			}
			int responseCodeFromIntent = data.GetReponseCodeFromIntent();
			var inAppPurchaseData = data.GetStringExtra(Response.InAppPurchaseData);
			var inAppSignature = data.GetStringExtra(Response.InAppDataSignature);

			// A missing purchase JSON or signature is reported as a purchase error with the
			// intent's response code, and the second argument carries a fixed message rather than
			// a SKU.
			if ((inAppPurchaseData == null) || (inAppSignature == null))
			{
				RaiseOnProductPurchasedError(responseCodeFromIntent, "error in intent");
			}
			else
			{
				Purchase purchase;
				// A deserialization failure is logged with the raw JSON and reported as a purchase
				// error, then the method returns so no completion or validation event follows.
				try
				{
					purchase = Newtonsoft.Json.JsonConvert.DeserializeObject<Purchase>(inAppPurchaseData);
				}
				catch (Exception ex)
				{
					string message = "Completed Purchase Error {0}: Unable to deserialize purchase '{1}'.\n Setting Purchase.DeveloperPayload with info returned from Google." ;
					logger.errorFormat(message, ex.ToString(), inAppPurchaseData);
					RaiseOnProductPurchasedError(responseCodeFromIntent, "error in serialization");
					return;
				}
				// Product ids starting with "android.test." are reported as completed with no
				// signature check. A null id, or any other id, must pass Security.VerifyPurchase
				// over the raw JSON and signature with the handler's public key, or
				// OnPurchaseFailedValidation is raised with the parsed purchase.
				if((purchase.ProductId != null) && purchase.ProductId.StartsWith("android.test.", StringComparison.Ordinal))
				{
					RaiseOnProductPurchaseCompleted(responseCodeFromIntent, purchase);
				}
				else if (Security.VerifyPurchase(_service.BillingHandler.PublicKey, inAppPurchaseData, inAppSignature))
				{
					RaiseOnProductPurchaseCompleted(responseCodeFromIntent, purchase);
				}
				else
				{
					RaiseOnPurchaseFailedValidation(purchase);
				}
			}
		}

		public System.Collections.Generic.IList<Purchase> GetPurchases(string itemType)
		{
			return _service.BillingHandler.GetPurchases(itemType);
		}

		public bool ConsumePurchase(Purchase purchase)
		{
			return _service.BillingHandler.ConsumePurchase(purchase);
		}

		public bool ConsumePurchase(string token)
		{
			return _service.BillingHandler.ConsumePurchase(token);
		}


		/// <summary>
		/// Each Raise method returns when its event has no subscribers and otherwise invokes it
		/// with the same arguments; the constructor subscribes these methods to the connection's
		/// handler.
		/// </summary>
		protected virtual void RaiseOnGetProductsError(int responseCode, global::Android.OS.Bundle ownedItems)
		{
			if (OnGetProductsError == null)
			{
				return;
			}
			OnGetProductsError(responseCode, ownedItems);
		}

		protected virtual void RaiseOnInvalidOwnedItemsBundleReturned(global::Android.OS.Bundle ownedItems)
		{
			if (OnInvalidOwnedItemsBundleReturned == null)
			{
				return;
			}
			OnInvalidOwnedItemsBundleReturned(ownedItems);
		}

		protected virtual void RaiseOnProductPurchasedError(int responseCode, string sku)
		{
			if (OnProductPurchasedError == null)
			{
				return;
			}
			OnProductPurchasedError(responseCode, sku);
		}

		protected virtual void RaiseOnPurchaseFailedValidation(Purchase purchase)
		{
			if (OnPurchaseFailedValidation == null)
			{
				return;
			}
			OnPurchaseFailedValidation(purchase);
		}

		private void RaiseOnProductPurchased(string sku)
		{
			if (OnProductPurchased == null)
			{
				return;
			}
			OnProductPurchased(sku);
		}

		private void RaiseOnProductPurchaseCompleted(int response, Purchase purchase)
		{
			if (OnProductPurchaseCompleted == null)
			{
				return;
			}
			OnProductPurchaseCompleted(response, purchase);
		}

		protected virtual void RaiseOnPurchaseConsumedError(int responseCode, string token)
		{
			if (OnPurchaseConsumedError == null)
			{
				return;
			}
			OnPurchaseConsumedError(responseCode, token);
		}

		public void RaiseOnPurchaseConsumed(string token)
		{
			if (OnPurchaseConsumed == null)
			{
				return;
			}
			OnPurchaseConsumed(token);
		}
	}
}
