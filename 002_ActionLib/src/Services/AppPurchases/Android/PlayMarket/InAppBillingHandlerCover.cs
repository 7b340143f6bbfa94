/*
 * Wraps the billing handler of an InAppBillingServiceConnection and raises its eight events as its
 * own, so listeners can subscribe before the connection is open. On connect it takes the
 * connection's BillingHandler and forwards its events; on disconnect it unhooks them and drops the
 * reference. Query, buy, get and consume calls go to the connection's BillingHandler at each call,
 * so they need an open connection. HandleActivityResult parses and checks the returned purchase
 * itself and raises completion, error or validation failure events.
 */
using Xamarin.InAppBilling;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.App;
using Android.OS;
using ActionLib.Common.Logging;
using Newtonsoft.Json;
using Xamarin.InAppBilling.Utilities;

namespace ActionLib.Services.AppPurchases.Android.PlayMarket
{
	class InAppBillingHandlerCover : IInAppBillingHandler
	{
		public delegate void OnGetProductsErrorDelegate (int responseCode, Bundle ownedItems);
		public delegate void OnInvalidOwnedItemsBundleReturnedDelegate (Bundle ownedItems);
		public delegate void OnProductPurchaseCompletedDelegate (int response, Purchase purchase);
		public delegate void OnProductPurchaseErrorDelegate (int responseCode, string sku);
		public delegate void OnProductPurchasedDelegate (string sku);
		public delegate void OnPurchaseConsumedDelegate(string token);
		public delegate void OnPurchaseConsumedErrorDelegate(int responseCode, string token);

		public delegate void OnPurchaseFailedValidationDelegate (Purchase purchase);
		public event OnGetProductsErrorDelegate OnGetProductsError;

		public event OnInvalidOwnedItemsBundleReturnedDelegate OnInvalidOwnedItemsBundleReturned;
		public event OnProductPurchaseErrorDelegate OnProductPurchasedError;
		public event OnPurchaseFailedValidationDelegate OnPurchaseFailedValidation;
		public event OnProductPurchasedDelegate OnProductPurchased;
		public event OnProductPurchaseCompletedDelegate OnProductPurchaseCompleted;
		public event OnPurchaseConsumedErrorDelegate OnPurchaseConsumedError;
		public event OnPurchaseConsumedDelegate OnPurchaseConsumed;
		
		/// <summary>
		/// _service is fixed for the object's life; _billingHandler is set only while connected.
		/// </summary>
		readonly InAppBillingServiceConnection _service;
		InAppBillingHandler _billingHandler;

		protected static readonly Logger logger = Logger.create<InAppBillingHandlerCover>();
		
		public InAppBillingHandlerCover (InAppBillingServiceConnection service)
		{
			_service = service;
			// Subscribed once in the constructor; each connect adds the forwarding handlers and
			// each disconnect removes them, so reconnecting the same connection does not duplicate
			// them.
			_service.OnConnected += delegate {
				_billingHandler = _service.BillingHandler;
				_billingHandler.OnGetProductsError += RaiseOnGetProductsError;
				_billingHandler.OnInvalidOwnedItemsBundleReturned += RaiseOnInvalidOwnedItemsBundleReturned;
				_billingHandler.OnProductPurchaseCompleted += RaiseOnProductPurchaseCompleted;
				_billingHandler.OnProductPurchased += RaiseOnProductPurchased;
				_billingHandler.OnProductPurchasedError += RaiseOnProductPurchasedError;
				_billingHandler.OnPurchaseConsumed += RaiseOnPurchaseConsumed;
				_billingHandler.OnPurchaseConsumedError += RaiseOnPurchaseConsumedError;
				_billingHandler.OnPurchaseFailedValidation += RaiseOnPurchaseFailedValidation;
			};
			
			
			_service.OnDisconnected += delegate {
				_billingHandler.OnGetProductsError -= RaiseOnGetProductsError;
				_billingHandler.OnInvalidOwnedItemsBundleReturned -= RaiseOnInvalidOwnedItemsBundleReturned;
				_billingHandler.OnProductPurchaseCompleted -= RaiseOnProductPurchaseCompleted;
				_billingHandler.OnProductPurchased -= RaiseOnProductPurchased;
				_billingHandler.OnProductPurchasedError -= RaiseOnProductPurchasedError;
				_billingHandler.OnPurchaseConsumed -= RaiseOnPurchaseConsumed;
				_billingHandler.OnPurchaseConsumedError -= RaiseOnPurchaseConsumedError;
				_billingHandler.OnPurchaseFailedValidation -= RaiseOnPurchaseFailedValidation;
				_billingHandler = null;
			};
		}
		
		#region IInAppBillingHandler impl

		/// <summary>
		/// Reads _service.BillingHandler at each call rather than the cached _billingHandler.
		/// </summary>
		public Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType)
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
			// Results with any other request code, or without intent data, are ignored and raise
			// no event.
			if (requestCode != 1001 || data == null)
				return;

			int responseCodeFromIntent = data.GetReponseCodeFromIntent();

			string purchaseData = data.GetStringExtra(Response.InAppPurchaseData);
			string dataSignature = data.GetStringExtra(Response.InAppDataSignature);

			// Both extras must be present; if either is missing, a purchase error is raised with
			// the text "error in intent" where a product id would go.
			if ((purchaseData == null) || (dataSignature == null))
			{
				RaiseOnProductPurchasedError(responseCodeFromIntent, "error in intent");
				return;
			}

			Purchase purchase = null;

			// A deserialisation failure is logged with the raw data and reported as a purchase
			// error; no other event follows.
			try
			{
				purchase = JsonConvert.DeserializeObject<Purchase>(purchaseData);
			}
			catch (System.Exception ex)
			{
				var message = "Completed Purchase Error {0}: Unable to deserialize purchase '{1}'.\n Setting Purchase.DeveloperPayload with info returned from Google.";
				logger.errorFormat(message, ex, purchaseData);

				RaiseOnProductPurchasedError(responseCodeFromIntent, "error in serialization");
				return;
			}

				// In a debuggable build, a product id containing "android.test." skips the
				// signature check and completes at once with the intent's response code.
				bool isDebuggableBuild = (Application.Context.ApplicationInfo.Flags & ApplicationInfoFlags.Debuggable) != 0;
				if(isDebuggableBuild && purchase.ProductId.Contains("android.test.")) {
					RaiseOnProductPurchaseCompleted(responseCodeFromIntent, purchase);
					return;
				}

			// Otherwise the signature is checked against the handler's public key. A valid one
			// raises completion with the intent's response code, which the listener still compares
			// to OK; an invalid one raises a validation failure.
			bool verifiedPurchase = Security.VerifyPurchase(_service.BillingHandler.PublicKey, purchaseData, dataSignature);
			if (verifiedPurchase)
				RaiseOnProductPurchaseCompleted(responseCodeFromIntent, purchase);
			else
				RaiseOnPurchaseFailedValidation(purchase);
		}

		public IList<Purchase> GetPurchases(string itemType)
		{
			return _service.BillingHandler.GetPurchases (itemType);
		}

		public bool ConsumePurchase(Purchase purchase)
		{
			return _service.BillingHandler.ConsumePurchase(purchase);
		}

		public bool ConsumePurchase(string token)
		{
			return _service.BillingHandler.ConsumePurchase(token);
		}

		#endregion

		#region event raising methods

		/// <summary>
		/// Each raise method checks for subscribers first, so raising an event with no listener
		/// does nothing.
		/// </summary>
		protected virtual void RaiseOnGetProductsError(int responseCode, Bundle ownedItems)
		{
			if (OnGetProductsError != null)
				OnGetProductsError.Invoke(responseCode, ownedItems);
		}

		protected virtual void RaiseOnInvalidOwnedItemsBundleReturned(Bundle ownedItems)
		{
			if (OnInvalidOwnedItemsBundleReturned != null)
				OnInvalidOwnedItemsBundleReturned.Invoke(ownedItems);
		}

		protected virtual void RaiseOnProductPurchasedError(int responseCode, string sku)
		{
			if (OnProductPurchasedError != null)
				OnProductPurchasedError.Invoke(responseCode, sku);
		}

		protected virtual void RaiseOnPurchaseFailedValidation(Purchase purchase)
		{
			if (OnPurchaseFailedValidation != null)
				OnPurchaseFailedValidation.Invoke(purchase);
		}

		private void RaiseOnProductPurchased(string sku)
		{
			if (OnProductPurchased != null)
				OnProductPurchased.Invoke(sku);
		}

		private void RaiseOnProductPurchaseCompleted(int response, Purchase purchase)
		{
			if (OnProductPurchaseCompleted != null)
				OnProductPurchaseCompleted.Invoke(response, purchase);
		}

		protected virtual void RaiseOnPurchaseConsumedError(int responseCode, string token)
		{
			if (OnPurchaseConsumedError != null)
				OnPurchaseConsumedError.Invoke(responseCode, token);
		}

		public void RaiseOnPurchaseConsumed(string token)
		{
			if (OnPurchaseConsumed != null)
				OnPurchaseConsumed.Invoke(token);
		}

		#endregion

	}
}
