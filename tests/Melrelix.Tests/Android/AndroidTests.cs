/*
 * Exercises the Android service layer. It covers the Play Store purchases API through a
 * StoreActivity that forwards billing results to it, network status changes from
 * ConnectivityManager, and opening a URL through the platform. Each test changes process-wide
 * state: Game.Activity, PlayStore, the network listener and the connection flag. Each one restores
 * that state in a finally block so the tests that follow start from the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActionLib.Platforms.Android;
using ActionLib.Services.AppPurchases;
using ActionLib.Services.AppPurchases.Android.PlayMarket;
using ActionLib.Services.Connectivity.Android;
using Android.App;
using Android.Content;
using Android.Net;
using Microsoft.Xna.Framework;
using Xamarin.InAppBilling;
using Xunit;

namespace Melrelix.Tests.Android
{
    public class AndroidTests
    {
        /// <summary>
        /// Forwards billing results to the purchases API, as MainActivity does.
        /// </summary>
        class StoreActivity : AndroidActivityBase
        {
            /// <summary>
            /// This is set right after the activity is created; billing results arriving before
            /// that have nowhere to go.
            /// </summary>
            public AppPurchasesApiAndroid api;

            protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
            {
                api.onActivityResult(requestCode, resultCode, data);
            }
        }

        /// <summary>
        /// The handler records the last product list, the last bought product id and a count of
        /// failed purchases. The restore and consume callbacks do nothing.
        /// </summary>
        class PurchaseHandler : IPurchaseHandler
        {
            public List<ProductInfo> products;
            public string bought;
            public int fails;

            public List<string> getProductIds()
            {
                return new List<string> { "walkthrough_0", "test_1" };
            }

            public void handleTransactionComplete(TransactionData data)
            {
                bought = data.productId;
            }

            public void handleTransactionFail(bool isCanceled)
            {
                fails++;
            }

            public void handleRestoreComplete(List<TransactionData> dataList)
            {
            }

            public void handleConsumeComplete(TransactionData data)
            {
            }

            public void handleConsumeFailed(TransactionData data)
            {
            }

            public void handleRestoreFail(bool isCanceled)
            {
            }

            public void handleProductInfo(List<ProductInfo> products)
            {
                this.products = products;
            }
        }

        [Fact]
        public void storeListsTheProductsAndAnswersPurchasesNotPaidUnlessATestPays()
        {
            // The current activity is saved so the finally block can restore it for other tests.
            global::Android.App.Activity previous = Game.Activity;
            StoreActivity activity = null;
            try
            {
                // PlayStore starts from its reset state, in which purchases are not paid.
                PlayStore.reset();
                PurchaseHandler handler = new PurchaseHandler();
                AppPurchasesApiAndroid api = new AppPurchasesApiAndroid();
                GameThread.invoke(() =>
                {
                    activity = (StoreActivity)ActivityHost.create(typeof(StoreActivity));
                    activity.api = api;
                    Game.Activity = activity;
                    ((IAppPurchasesApi)api).initialize(handler, AppPurchasesApi.unify(new string[0], new int[0]));
                });
                // Product info arrives two frames after initialize. Its order must match
                // getProductIds.
                GameThread.waitFrames(2);
                Assert.Equal(new[] { "walkthrough_0", "test_1" }, handler.products.Select(product => product.productId));

                GameThread.invoke(() =>
                {
                    api.purchaseProduct("walkthrough_0");
                    // The failure is not reported inside the purchase call; it arrives on a later
                    // frame.
                    Assert.Equal(0, handler.fails);
                });
                GameThread.waitFrames(2);
                Assert.Equal(1, handler.fails);
                Assert.Null(handler.bought);
                // The failed purchase is not recorded as bought.
                Assert.False(GameThread.invoke(() => api.isProductPurchased("walkthrough_0")));

                // Only the next purchase is paid, so the same product now completes.
                PlayStore.payNextPurchase();
                GameThread.invoke(() => api.purchaseProduct("walkthrough_0"));
                GameThread.waitFrames(2);
                Assert.Equal("walkthrough_0", handler.bought);
                Assert.True(GameThread.invoke(() => api.isProductPurchased("walkthrough_0")));
            }
            finally
            {
                // The reset and the activity restore run even when an assert fails.
                PlayStore.reset();
                Game.Activity = previous;
                if (activity != null)
                {
                    activity.Finish();
                }
            }
        }

        [Fact]
        public void networkChangeReachesNetworkStatusListeners()
        {
            List<bool> statuses = new List<bool>();
            // The listener records only the isConnected flag of each change, in arrival order.
            Action<NetworkStatus.ConnectionStatus> listener = status => statuses.Add(status.isConnected);
            NetworkStatus.onNetworkStatusChange += listener;
            try
            {
                ConnectivityManager.setConnected(false);
                GameThread.waitFrames(2);
                ConnectivityManager.setConnected(true);
                GameThread.waitFrames(2);
            }
            finally
            {
                NetworkStatus.onNetworkStatusChange -= listener;
                // The connection is set back to connected for the tests that follow.
                ConnectivityManager.setConnected(true);
            }
            Assert.Equal(new[] { false, true }, statuses);
        }

        [Fact]
        public void openUrlHandsTheUrlToTheHost()
        {
            global::Android.App.Activity previous = Game.Activity;
            try
            {
                // A plain activity is enough here; openUrl only needs Game.Activity to be set.
                Game.Activity = new global::Android.App.Activity();
                new AndroidPlatform().openUrl("http://localhost/privacy");
                // The host records each opened URL, and the last one must be the one just opened.
                Assert.Equal("http://localhost/privacy", ActivityHost.openedUrls.Last());
            }
            finally
            {
                Game.Activity = previous;
            }
        }
    }
}
