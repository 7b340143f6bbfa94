/*
 * Connects the in-app purchase API to the game's state. initialize registers this object as the
 * API's handler, and the API then calls back into the handle methods. Product info writes store
 * prices into StuffData entries. Completed, restored and consumed transactions change
 * appData.haveAllMovies, save, log analytics and show a message. Listeners learn of changes
 * through the static dataReceivedEvent, and isDataReceived records that a full price list arrived.
 */
using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using ActionLib.Services.AppPurchases;
using ActionLib.UserInterface;
using Melrelix.Abstracts;
using Melrelix.Data;
using Melrelix.UserInterface.Screens;
using System;
using System.Collections.Generic;
using System.Linq;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Services
{
    public class PurchasesService : AppContext, IPurchaseHandler
    {
        // STATIC VARS
        //
        private static readonly Logger _logger = Logger.create<PurchasesService>();
        public static event Action dataReceivedEvent;
        public static bool isDataReceived = false;
        
        // MAIN CODE
        //
        public IAppPurchasesApi api;

        public PurchasesService()
        {

        }
        
        public void initialize()
        {
            // The key is assembled from its parts by AppPurchasesApi.unify and passed along with
            // this handler. api must be set here before any handle method runs, because
            // updateProductState reads api.purchasedProducts.
            string key = AppPurchasesApi.unify(
                new string[] { "<LICENSE_KEY_PART_1>", "<LICENSE_KEY_PART_2>", "<LICENSE_KEY_PART_3>", "<LICENSE_KEY_PART_4>" },
                new int[] { 0, 1, 2, 3 });
            
            api = app.gameConfig.purchasesApi;            
            api.initialize(this, key);
        }
        
        public List<string> getProductIds()
        {
            return StuffData.getProductIds();
        }

        public void handleTransactionComplete(TransactionData data)
        {
            setTransactionData(data);
            
            // Saves immediately after appData may have changed, before analytics is logged.
            app.saveNow();
            app.analytics.logPurchase(StuffData.getEntry(data.productId));
        }

        public void handleRestoreComplete(List<TransactionData> dataList)
        {
            // An empty restore shows the empty-restore message and then falls through, so
            // listeners are still notified and the data is still saved.
            if (dataList.Count == 0)
            {
                showNotification(app.data.messages.inAppRestoreEmpty);
            }

            foreach (var data in dataList)
            {
                setTransactionData(data);
                app.analytics.logEvent("IAP_restored", data.productId);
            }
            EventUtil.dispatch(dataReceivedEvent);
            
            app.saveNow();
        }
        
        public void handleConsumeComplete(TransactionData data)
        {
            // Only the all-movies pack is handled here. Consuming it clears the unlock and
            // dispatches data.commitTransaction. Any other product id is ignored, with no commit
            // and no message.
            if (data.productId == StuffData.MOVIES_ALL.productId)
            {
                _logger.info("handle transaction: movies pack consumed");
                appData.haveAllMovies = false;

                EventUtil.dispatch(data.commitTransaction);
                showNotification(app.data.messages.inAppTrue);
                
                EventUtil.dispatch(dataReceivedEvent);
            }
        }
        
        public void handleConsumeFailed(TransactionData data)
        {
            showNotification(app.data.messages.inAppFalse);
        }

        private void setTransactionData(TransactionData data)
        {
            // updateProductState rereads the API's full purchased list, so haveAllMovies follows
            // the store rather than this single transaction.
            updateProductState();
            
            if (data.productId == StuffData.MOVIES_ALL.productId)
            {
                showNotification(app.data.messages.inAppTrue);
                EventUtil.dispatch(dataReceivedEvent);
            }
        }
        
        public void handleTransactionFail(bool isCanceled)
        {
            // isCanceled is not read, so a cancel and a failure both show the same message and
            // notify listeners.
            app.analytics.logEvent("IAP_failed");
            showNotification(app.data.messages.inAppFalse);
            EventUtil.dispatch(dataReceivedEvent);
        }

        public void handleRestoreFail(bool isCanceled)
        {
            showNotification(app.data.messages.inAppFalse);
            EventUtil.dispatch(dataReceivedEvent);
        }

        public void handleProductInfo(List<ProductInfo> products)
        {
            foreach (var product in products)
            {
                var productId = product.productId;
                var stuff = StuffData.entries.FirstOrDefault(i => i.productId == productId);
               
                if (stuff != null)
                {
                    stuff.localizedPrice = product.localizedPrice;
                    stuff.price = product.price;
                }
                else
                {
                    // An unknown product id stops the loop at once. Entries before it keep their
                    // new prices, but isDataReceived stays false and no event is sent.
                    _logger.errorFormat("Stuff info is not received: {0}", productId);
                    return;
                }
            }

            isDataReceived = true;
            updateProductState();
            EventUtil.dispatch(dataReceivedEvent);
        }

        private void showNotification(string msg)
        {
            // Messages appear only while MovieShopScreen is the current screen; on any other
            // screen they are dropped.
            var screen = UI.currentScreen as MovieShopScreen;
            if (screen != null)
            {
                app.notificationController.showNotification(msg);
            }
        }

        private void updateProductState()
        {
            // This only ever sets haveAllMovies to true; only handleConsumeComplete clears it.
            foreach (var storeData in this.api.purchasedProducts)
            {
                if (storeData.productId == StuffData.MOVIES_ALL.productId)
                {
                    _logger.info("handle transaction: have all movies");
                    appData.haveAllMovies = true;
                }
            }
        }
    }
}
