/*
 * Drives in-app product purchases on Android through a billing service connection that is opened
 * for each operation and closed once its result arrives. Every request (product query, purchase or
 * consume) goes through doCall, which replaces any live connection, attaches the static event
 * listener once connected, and then runs the requested step. A product query fills
 * _availableProductsInMarket and then splits products into available and purchased lists by
 * checking them against the user's purchases. The _isUpdating flag blocks overlapping queries and
 * consumes until the query result is handled, and a purchase finishes in onActivityResult, which
 * closes the connection.
 */
using Android.App;
using Android.Content;
using Android.OS;
using ActionLib.Common.Logging;
using ActionLib.Display;
using System.Collections.Generic;
using System.Linq;
using System;
using Xamarin.InAppBilling;
using Xamarin.InAppBilling.Utilities;
using Newtonsoft.Json;
using ActionLib.Platforms.Android;

namespace ActionLib.Services.AppPurchases.Android.PlayMarket
{
	public class AppPurchasesApiAndroid:AppPurchasesApi {
		/// <summary>
		/// The current connection; disconnect sets it to null when it was connected.
		/// </summary>
		private InAppServiceBillingConnectionCover _service;
		/// <summary>
		/// Set when a product query starts and cleared only in handleProductsData.
		/// </summary>
		private bool _isUpdating;

		private bool isServiceConnected { get{ return _service != null && _service.Connected; } }

		/// <summary>
		/// Products from the last successful query; purchaseProductImpl buys only products found
		/// here, so a purchase needs a query first.
		/// </summary>
		private readonly List<Product> _availableProductsInMarket = new List<Product>();
		/// <summary>
		/// Purchases as last read by updatePurchasedItems; doConsumeProduct looks purchases up
		/// here.
		/// </summary>
		private IList<Purchase> _userPurchases = new List<Purchase>();

		public AppPurchasesApiAndroid() {}

		protected override bool canMakePaymentsImpl() {
			return true;
		}

		/// <summary>
		/// Disconnects any live connection first, so one connection exists at a time, then builds a
		/// new one from the main activity and key. The action runs only from the OnConnected
		/// callback, after the listener is attached, so it can use BillingHandlerCover. When
		/// ConnectCover finds no billing service it skips Connect, and the action is not run.
		/// </summary>
		private void doCall(Action action) {
			if(isServiceConnected) {
				disconnect();
			}
			_service = new InAppServiceBillingConnectionCover(AndroidPlatform.mainActivity, key);
			_service.OnDisconnected += onServiceDisconnected;
			_service.OnInAppBillingError += onBillingError;

			_service.OnConnected += delegate {
				logger.info("connected");
				BillingHandlerEventListener.listen(_service.BillingHandlerCover, purchaseHandler);
				action();
			};
			
			logger.infoFormat("api version: {0}", Billing.APIVersion);
			
			logger.info("connecting...");
			_service.ConnectCover();
		}

		protected override void requestProductDataImpl() {
			// A second query while one is pending is dropped, not queued.
			if(_isUpdating) { return; }
			_isUpdating = true;
			doCall(sendDataRequest);
		}

		private async void sendDataRequest() {
			// Queries only the ids in localProductsIds, as one-time product items.
			var result = await _service.BillingHandlerCover.QueryInventoryAsync(localProductsIds, ItemType.Product);

			Stage.addEvent(()=>handleProductsData(result)); // prevent from "No current thread handler. PostSync canceled." crash in InAppBillingServiceConnection.qryInventory
		}

		/// <summary>
		/// On a null list the previous products and purchases stay as they were. In both cases the
		/// flag is cleared and the connection closed, so every handled query ends disconnected.
		/// </summary>
		private void handleProductsData(IList<Product> skProductList) {
			if(skProductList == null) { logger.error("response.Products == null"); }
			else {
				_availableProductsInMarket.Clear();
				_availableProductsInMarket.AddRange(skProductList);
				// Runs before disconnect because it reads purchases through the live service.
				updatePurchasedItems();
			}
			_isUpdating = false;
			disconnect();
		}

		protected override void consumeProductImpl(string storeProductId) {
			// While a product query is pending the consume is skipped, and the purchase handler
			// gets no callback.
			if(_isUpdating) { return; }
			doCall(() => doConsumeProduct(storeProductId));
		}

		private void doConsumeProduct(string storeProductId) {
			// If no cached purchase matches, the consume fails with the requested id.
			var purchase = _userPurchases.FirstOrDefault(p => p.ProductId==storeProductId);
			if(purchase!=null) {
				var result = _service.BillingHandlerCover.ConsumePurchase(purchase);
				if(result) {
					purchaseHandler.handleConsumeComplete(new TransactionData(purchase.ProductId));
					// Refreshes products and purchases through a new connection; doCall closes the
					// current one first.
					requestProductData();
				}
				else {
					purchaseHandler.handleConsumeFailed(new TransactionData(purchase.ProductId));
				}
			}
			else {
				logger.errorFormat("purchased item: '{0}' not found", storeProductId);
				purchaseHandler.handleConsumeFailed(new TransactionData(storeProductId));
			}
		}

		protected override void purchaseProductImpl(string appStoreProductId) {
			// An unknown id is only logged; the purchase handler gets no failure callback.
			var skProduct = _availableProductsInMarket.FirstOrDefault(p=>p.ProductId == appStoreProductId);
			if(skProduct == null) {
				logger.errorFormat("product not found: {0}", appStoreProductId);
				return;
			}
			
			doCall(() => doByProduct(skProduct));
		}

		private void doByProduct(Product skProduct) {
			logger.info("sending BuyProduct request...");
			// The connection stays open until onActivityResult handles the result and closes it.
			_service.BillingHandlerCover.BuyProduct(skProduct);
		}

		public void onActivityResult(int requestCode, Result resultCode, Intent data) {
			logger.infoFormat("activity result: {0}", resultCode);
			logger.infoFormat("data: {0}", data);

			var reponseCodeFromIntent = data.GetReponseCodeFromIntent();
			logger.infoFormat("reponseCodeFromIntent: {0}", reponseCodeFromIntent);

			// The purchase list is read before disconnecting, since GetPurchases needs the live
			// connection, and before the result is handled, so the purchase handler finds a new
			// purchase in it.
			updatePurchasedItems();
			_service.BillingHandlerCover.HandleActivityResult(requestCode, resultCode, data);

			disconnect();
		}

		private void updatePurchasedItems() {
			// ProductInfo uses the store id for both id fields and Price for both price fields.
			IEnumerable<ProductInfo> allProducts = _availableProductsInMarket.Select(skProduct=>new ProductInfo {
				productId = skProduct.ProductId,
				storeProductId = skProduct.ProductId,
				price = skProduct.Price,
				localizedPrice = skProduct.Price,
				localizedTitle = skProduct.Title,
				localizedDescription = skProduct.Description});

			_userPurchases = _service.BillingHandlerCover.GetPurchases(ItemType.Product);

			List<ProductInfo> availableProductList = allProducts.ToList();
			List<String> purchasedIdsList = _userPurchases.Select(pcProduct=>pcProduct.ProductId).ToList();

			availableProducts.Clear();
			// Products whose store id is among the user's purchases go to purchasedProducts, the
			// rest to availableProducts; with products a, b, c and a purchase of b, available is
			// a, c and purchased is b.
			IEnumerable<ProductInfo> availableDataProducts = availableProductList.Where(skProduct => purchasedIdsList.IndexOf(skProduct.storeProductId) < 0);
			availableProducts = availableDataProducts.ToList();

			IEnumerable<ProductInfo> purchasedDataProducts = availableProductList.Where(skProduct => purchasedIdsList.IndexOf(skProduct.storeProductId) >= 0);
			purchasedProducts = purchasedDataProducts.ToList();

			// The handler receives the full product list, not only the unpurchased part.
			purchaseHandler.handleProductInfo(availableProductList);
		}

		/// <summary>
		/// Does nothing when no connection is open, so a second call is harmless. The static
		/// listener is released before disconnecting, which clears its shared purchase handler.
		/// </summary>
		private void disconnect() {
			if(isServiceConnected) {
				logger.info("disconnecing...");
				BillingHandlerEventListener.release(_service.BillingHandlerCover);
				_service.Disconnect();
				_service = null;
			}
		}

		private void onServiceDisconnected() {
			logger.info("disconnected");
		}

		private void onBillingError(InAppBillingErrorType error, string message) {
			logger.error(message);
		}
	}
}
