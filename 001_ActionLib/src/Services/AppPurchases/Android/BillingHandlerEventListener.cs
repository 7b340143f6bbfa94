/*
 * Turns billing handler events into log entries and AppPurchasesApi.purchaseHandler callbacks,
 * using static methods only. AppPurchasesApiAndroid calls listen after each connection and release
 * before disconnecting. Because the handlers are static methods, release removes exactly the
 * delegates that listen added. Calling listen twice on one handler without release would subscribe
 * each method twice and double every callback.
 */
using ActionLib.Common.Logging;
using Android.OS;
using Android.Runtime;
using Xamarin.InAppBilling;
using Xamarin.InAppBilling.Utilities;

namespace ActionLib.Services.AppPurchases.Android
{
    class BillingHandlerEventListener
    {
        protected static readonly Logger logger = Logger.create<BillingHandlerEventListener>();

        public BillingHandlerEventListener()
        {
        }

        public static void listen(InAppBillingHandlerCover handler)
        {
            //Event Receivers:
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
            handler.OnGetProductsError -= OnGetProductsError;

            handler.OnInvalidOwnedItemsBundleReturned -= OnInvalidOwnedItemsBundleReturned;

            handler.OnProductPurchaseCompleted -= OnProductPurchaseCompleted;

            handler.OnProductPurchased -= OnProductPurchased;

            handler.OnProductPurchasedError -= OnProductPurchasedError;

            handler.OnPurchaseConsumed -= OnPurchaseConsumed;

            handler.OnPurchaseConsumedError -= OnPurchaseConsumedError;

            handler.OnPurchaseFailedValidation -= OnPurchaseFailedValidation;
        }

        /// <summary>
        /// A failed validation is reported as a transaction failure with the flag false.
        /// </summary>
        static void OnPurchaseFailedValidation(Purchase purchase)
        {
            logger.error("OnPurchaseFailedValidation: purchase.ProductId:" + purchase.ProductId);
            AppPurchasesApi.purchaseHandler.handleTransactionFail(false);
        }

        /// <summary>
        /// Consume events are only logged. Consume results reach purchaseHandler from the return
        /// value of ConsumePurchase in AppPurchasesApiAndroid.
        /// </summary>
        static void OnPurchaseConsumedError(int responsecode, string token)
        {
            logger.error("OnPurchaseConsumedError: responsecode:" + responsecode);
        }

        static void OnPurchaseConsumed(string token)
        {
            logger.info("OnPurchaseConsumed");
        }

        static void OnProductPurchasedError(int responsecode, string sku)
        {
            logger.error("OnProductPurchasedError: responsecode: " + responsecode + " sku: " + sku);
            AppPurchasesApi.purchaseHandler.handleTransactionFail(false);
        }

        /// <summary>
        /// Only logged. Completion is reported from OnProductPurchaseCompleted.
        /// </summary>
        static void OnProductPurchased(string sku)
        {
            logger.info("OnProductPurchased: sku:" + sku);
        }

        /// <summary>
        /// OK calls handleTransactionComplete with the product id. UserCancelled calls
        /// handleTransactionFail(true), and any other code calls handleTransactionFail(false), so
        /// true marks only user cancellation.
        /// </summary>
        static void OnProductPurchaseCompleted(int response, Purchase purchase)
        {
            logger.info("OnProductPurchaseCompleted: response:" + response + " purchase.ProductId: " + purchase.ProductId);

            if (response == BillingResult.OK)
            {
                AppPurchasesApi.purchaseHandler.handleTransactionComplete(new TransactionData(purchase.ProductId));
            }
            else if (response == BillingResult.UserCancelled)
            {
                AppPurchasesApi.purchaseHandler.handleTransactionFail(true);
            }
            else
            {
                AppPurchasesApi.purchaseHandler.handleTransactionFail(false);
            }
        }

        /// <summary>
        /// Reports a transaction failure with the flag false. The returned bundle is not read.
        /// </summary>
        static void OnInvalidOwnedItemsBundleReturned(Bundle owneditems)
        {
            logger.error("OnInvalidOwnedItemsBundleReturned: ");
            AppPurchasesApi.purchaseHandler.handleTransactionFail(false);
        }

        /// <summary>
        /// Also reports a transaction failure with the flag false, logging only the response code.
        /// </summary>
        static void OnGetProductsError(int responsecode, Bundle owneditems)
        {
            logger.error("OnGetProductsError: responsecode: " + responsecode);
            AppPurchasesApi.purchaseHandler.handleTransactionFail(false);
        }
    }
}
