/*
 * Routes billing handler events to the purchase handler through static state. listen stores one
 * purchase handler and subscribes to all eight events of an InAppBillingHandlerCover; release
 * unsubscribes them and clears the stored handler. Since the state is static, one purchase handler
 * is held at a time, and each listen replaces the previous one. Purchase errors, failed
 * validation, invalid owned-items data and product query errors become non-cancelled transaction
 * failures, and a completed purchase maps its response code to completion or failure. Consume and
 * purchased events are only logged.
 */
using ActionLib.Common.Logging;
using Xamarin.InAppBilling;

namespace ActionLib.Services.AppPurchases.Android.PlayMarket
{
	class BillingHandlerEventListener
	{
		protected static readonly Logger logger = Logger.create<BillingHandlerEventListener>();

		/// <summary>
		/// Shared by all callbacks; set by listen and cleared by release.
		/// </summary>
		private static IPurchaseHandler _purchaseHandler;
		
		/// <summary>
		/// Each call adds the callbacks again, so it should be paired with release on the same
		/// handler to avoid duplicate callbacks.
		/// </summary>
		public static void listen(InAppBillingHandlerCover handler, IPurchaseHandler pHandler)
		{
			_purchaseHandler = pHandler;
			handler.OnGetProductsError += OnGetProductsError;
			handler.OnInvalidOwnedItemsBundleReturned += OnInvalidOwnedItemsBundleReturned;
			handler.OnProductPurchaseCompleted += OnProductPurchaseCompleted;
			handler.OnProductPurchased += OnProductPurchased;
			handler.OnProductPurchasedError += OnProductPurchasedError;
			handler.OnPurchaseConsumed += OnPurchaseConsumed;
			handler.OnPurchaseConsumedError += OnPurchaseConsumedError;
			handler.OnPurchaseFailedValidation += OnPurchaseFailedValidation;
		}
		
		public static void release(InAppBillingHandlerCover handler)
		{
			_purchaseHandler = null;
			handler.OnGetProductsError  -= OnGetProductsError;
			handler.OnInvalidOwnedItemsBundleReturned -= OnInvalidOwnedItemsBundleReturned;
			handler.OnProductPurchaseCompleted -= OnProductPurchaseCompleted;
			handler.OnProductPurchased -= OnProductPurchased;
			handler.OnProductPurchasedError -= OnProductPurchasedError;
			handler.OnPurchaseConsumed -= OnPurchaseConsumed;
			handler.OnPurchaseConsumedError -= OnPurchaseConsumedError;
			handler.OnPurchaseFailedValidation -= OnPurchaseFailedValidation;
		}

		private static void OnPurchaseFailedValidation(Purchase purchase)
		{
			logger.error("OnPurchaseFailedValidation: purchase.ProductId:" + purchase.ProductId);
			_purchaseHandler.handleTransactionFail(false);
		}

		/// <summary>
		/// Consume results are only logged here; AppPurchasesApiAndroid reports consume outcomes
		/// from the return value of ConsumePurchase instead.
		/// </summary>
		private static void OnPurchaseConsumedError (int responsecode, string token)
		{
			logger.error("OnPurchaseConsumedError: responsecode:" + responsecode);
		}

		private static void OnPurchaseConsumed(string token)
		{
			logger.info("OnPurchaseConsumed");
		}

		private static void OnProductPurchasedError(int responsecode, string sku)
		{
			logger.error("OnProductPurchasedError: responsecode: " + responsecode + " sku: " + sku);
			_purchaseHandler.handleTransactionFail(false);
		}

		/// <summary>
		/// Only logged; the transaction outcome comes from OnProductPurchaseCompleted.
		/// </summary>
		private static void OnProductPurchased(string sku)
		{
			logger.info("OnProductPurchased: sku:" + sku);
		}

		private static void OnProductPurchaseCompleted(int response, Purchase purchase)
		{
			logger.info("OnProductPurchaseCompleted: response:" + response + " purchase.ProductId: " + purchase.ProductId);
			// Only BillingResult.OK completes the transaction; UserCancelled fails with true so a
			// cancel can be told apart, and any other code fails with false.
			if(response==Xamarin.InAppBilling.BillingResult.OK)
				_purchaseHandler.handleTransactionComplete(new TransactionData(purchase.ProductId));
			else  if(response==Xamarin.InAppBilling.BillingResult.UserCancelled)
				_purchaseHandler.handleTransactionFail(true);
			else
				_purchaseHandler.handleTransactionFail(false);
		}

		private static void OnInvalidOwnedItemsBundleReturned (global::Android.OS.Bundle owneditems)
		{
			logger.error("OnInvalidOwnedItemsBundleReturned: ");
			_purchaseHandler.handleTransactionFail(false);
		}

		private static void OnGetProductsError(int responsecode, global::Android.OS.Bundle owneditems)
		{
			logger.error("OnGetProductsError: responsecode: " + responsecode);
			_purchaseHandler.handleTransactionFail(false);
		}
	}
}
