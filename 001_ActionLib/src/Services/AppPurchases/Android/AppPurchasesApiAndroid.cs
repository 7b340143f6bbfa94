/*
 * Runs in-app product queries, purchases and consumes against the Android billing service, opening
 * a fresh connection for each operation. doCall disconnects any live connection, creates and wires
 * a new one, and runs the requested step only once it reports connected. A product query sets the
 * static isUpdating flag, queries the inventory asynchronously and queues the result through
 * Stage.addEvent. The queued handler then caches market products, sorts them into purchased and
 * available lists, clears the flag and disconnects. A purchase uses a cached product and finishes
 * in onActivityResult, while a consume uses the cached purchases and then queries product data
 * again.
 */
using ActionLib.Common.Logging;
using ActionLib.Display;
using ActionLib.Platforms.Android;
using ActionLib.Services.AppPurchases.Android;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.InAppBilling;
using Xamarin.InAppBilling.Utilities;

namespace ActionLib.Services.AppPurchases.Android
{
    public class AppPurchasesApiAndroid: AppPurchasesApi
    {
        //===================================================
        //
        //  Public Static Properties
        //
        //===================================================

        public static bool isUpdating { get; internal set; }

        //===================================================
        //
        //  Properties
        //
        //===================================================

        InAppServiceBillingConnectionCover _service;
        /// <summary>
        /// True only while a connection object exists and reports Connected. Both doCall and
        /// disconnect rely on this check.
        /// </summary>
        bool isServiceConnected
        {
            get
            {
                return _service != null && _service.Connected;
            }
        }

        /// <summary>
        /// Market products from the last successful query. Purchases and the product lists are
        /// built from this cache.
        /// </summary>
        readonly List<Product> _availableProductsInMarket = new List<Product>();
        /// <summary>
        /// Replaced on each updatePurchasedItems call and searched by doConsumeProduct.
        /// </summary>
        IList<Purchase> _userPurchases = new List<Purchase>();

        //===================================================
        //
        //  Constructor
        //
        //===================================================

        public AppPurchasesApiAndroid()
        {
        }

        //===================================================
        //
        //  Protected Methods
        //
        //===================================================

        #region Override

        protected override bool canMakePaymentsImpl()
        {
            return true;
        }

        /// <summary>
        /// Every billing operation goes through here. Any connected service is disconnected first,
        /// then a new connection is created with key, and action runs only after OnConnected fires.
        /// A previous object that never reached Connected is replaced without a Disconnect call.
        /// </summary>
        void doCall(Action action)
        {
            if (isServiceConnected)
                disconnect();

            _service = new InAppServiceBillingConnectionCover(AndroidPlatform.mainActivity, key);
            _service.OnDisconnected += onServiceDisconnected;
            _service.OnInAppBillingError += onBillingError;

            // Handlers are attached before ConnectCover, so the connect event cannot fire before
            // anything is listening.
            _service.OnConnected += () =>
            {
                logger.info("connected");

                // The listener is attached before action runs, so purchase and error events caused
                // by action reach purchaseHandler. disconnect removes it again.
                BillingHandlerEventListener.listen(_service.BillingHandlerCover);

                action();
            };

            logger.infoFormat("api version: {0}", Billing.APIVersion);
            logger.info("connecting...");
            _service.ConnectCover();
        }

        #endregion

        #region Product Data

        protected override void requestProductDataImpl()
        {
            // A request made while another is still pending returns at once. The flag is cleared
            // in handleProductsData.
            if (isUpdating)
                return;

            isUpdating = true;
            doCall(sendDataRequest);
        }

        async void sendDataRequest()
        {
            var result =
                await _service.BillingHandlerCover.QueryInventoryAsync(localProductsIds, ItemType.Product);

            // Result handling is queued through Stage.addEvent instead of running directly in the
            // await continuation.
            Stage.addEvent(() =>
            handleProductsData(result));
            
        }

        void handleProductsData(IList<Product> skProductList)
        {
            // On null the cached lists stay as they were. The flag is still cleared and the
            // connection closed, so later requests are not blocked.
            if (skProductList==null)
            {
                logger.error("response.Products == null");
            }
            else
            {
                _availableProductsInMarket.Clear();
                _availableProductsInMarket.AddRange(skProductList);

                // This must run before disconnect, because it reads purchases through the open
                // connection.
                updatePurchasedItems();
            }
            
            isUpdating = false;
            disconnect();
        }

        #endregion

        #region Purchase

        protected override void consumeProductImpl(string storeProductId)
        {
            // A consume requested while a product query is pending is dropped, with no
            // purchaseHandler callback.
            if (isUpdating)
                return;

            doCall(() => doConsumeProduct(storeProductId));
        }

        void doConsumeProduct(string storeProductId)
        {
            // Searches only the purchases cached by the last updatePurchasedItems. With no earlier
            // product query that list is empty, and the failure path runs.
            Purchase p = _userPurchases.FirstOrDefault(_=>_.ProductId == storeProductId);

            if (p != null)
            {
                bool success = _service.BillingHandlerCover.ConsumePurchase(p);
                if (success)
                {
                    purchaseHandler.handleConsumeComplete(new TransactionData(p.ProductId));
                    // A fresh product query follows a successful consume. This method never
                    // disconnects by itself.
                    requestProductData();
                }
                else
                {
                    purchaseHandler.handleConsumeFailed(new TransactionData(p.ProductId));
                }
            }
            else
            {
                logger.errorFormat("purchased item: '{0}' not found", storeProductId);
                purchaseHandler.handleConsumeFailed(new TransactionData(storeProductId));
            }
        }

        protected override void purchaseProductImpl(string appStoreProductId)
        {
            // Only products cached by an earlier query can be bought. An unknown id is logged and
            // returns with no purchaseHandler callback.
            Product skProduct = _availableProductsInMarket.FirstOrDefault(_ => _.ProductId == appStoreProductId);

            if (skProduct==null)
            {
                logger.errorFormat("product not found: {0}", appStoreProductId);
                return;
            }

            doCall(() => doByProduct(skProduct));
        }

        void doByProduct(Product skProduct)
        {
            logger.info("sending BuyProduct request...");

            // The outcome arrives later, through onActivityResult and the listener events, so the
            // connection stays open here.
            _service.BillingHandlerCover.BuyProduct(skProduct);
        }

        /// <summary>
        /// The hosting activity must call this with the billing result. It uses _service, so the
        /// connection opened for the purchase must still exist.
        /// </summary>
        public void onActivityResult(int requestCode, global::Android.App.Result resultCode, global::Android.Content.Intent data)
        {
            logger.infoFormat("activity result: {0}", resultCode);
            logger.infoFormat("data: {0}", data);

            // The response code is only logged; HandleActivityResult does the actual processing.
            int responseCode = data.GetReponseCodeFromIntent();
            logger.infoFormat("reponseCodeFromIntent: {0}", responseCode);

            _service.BillingHandlerCover.HandleActivityResult(requestCode, resultCode, data);

            updatePurchasedItems();
            disconnect();
        }

        

        #endregion

        void updatePurchasedItems()
        {
            // Example: market products A, B and C with a purchase of B give availableProducts [A,
            // C] and purchasedProducts [B], and handleProductInfo receives [A, B, C]. Purchases
            // whose ids are not in the market list appear in neither list.
            IEnumerable<ProductInfo> products = _availableProductsInMarket.Select(skProduct => new ProductInfo
            {
                productId = skProduct.ProductId,
                price = skProduct.Price,
                localizedPrice = skProduct.Price,
                localizedTitle = skProduct.Title,
                localizedDescription = skProduct.Description
            });

            _userPurchases = _service.BillingHandlerCover.GetPurchases(ItemType.Product);

            List<ProductInfo> allAvailableProductsList = products.ToList();

            IEnumerable<string> purchased = _userPurchases.Select(pcProduct => pcProduct.ProductId);

            List<string> purchasedIdsList = purchased.ToList();
                
            availableProducts.Clear();

            IEnumerable<ProductInfo> available = 
                allAvailableProductsList.Where(skProduct => purchasedIdsList.IndexOf(skProduct.productId)<0);

            availableProducts = available.ToList();

            IEnumerable<ProductInfo> pp =
                allAvailableProductsList.Where(skProduct => purchasedIdsList.IndexOf(skProduct.productId) >= 0);
            purchasedProducts = pp.ToList();
            purchaseHandler.handleProductInfo(allAvailableProductsList);
        }


        void disconnect()
        {
            if (isServiceConnected)
            {
                logger.info("disconnecing...");   
                // Listener handlers are removed before Disconnect. Setting _service to null makes
                // isServiceConnected read false afterwards.
                BillingHandlerEventListener.release(_service.BillingHandlerCover);
                _service.Disconnect();
                _service = null;
            }
        }

        void onServiceDisconnected()
        {
            logger.info("disconnected");
        }

        void onBillingError(InAppBillingErrorType error, string message)
        {
            logger.error(message);
        }
    }
}
