/*
 * Keeps purchase state in static lists and exposes request, purchase, consume and restore
 * operations that subclasses override through the protected Impl methods. The static initialize
 * stores the handler, its product ids and the optional key, then makes the Android implementation
 * the singleton and requests product data. The interface initialize does the same on an existing
 * object. The base Impl methods work only on the two in-memory lists and hand each
 * IPurchaseHandler callback to Stage.addEvent.
 */
using ActionLib.Common.Logging;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using ActionLib.Display;

namespace ActionLib.Services.AppPurchases
{
	public class AppPurchasesApi : IAppPurchasesApi
	{
		public static AppPurchasesApi instance { get; private set; }
		protected static readonly Logger logger = Logger.create<AppPurchasesApi>();

		public static bool defaultCanMakePayments = true;
		public static List<ProductInfo> purchasedProducts = new List<ProductInfo> ();
		public static List<ProductInfo> availableProducts = new List<ProductInfo> ();
		internal static List<string> localProductsIds;
		internal static IPurchaseHandler purchaseHandler;

		internal static string key;

		public static void initialize (IPurchaseHandler handler, string pKey = null)
		{
			purchaseHandler = handler;
			localProductsIds = purchaseHandler.getProductIds ();
			key = pKey;

			instance = new Android.AppPurchasesApiAndroid ();

			instance.requestProductData ();
		}

		/// <summary>
		/// These explicit interface members return the static lists, so every instance shares the
		/// same state.
		/// </summary>
		List<ProductInfo> IAppPurchasesApi.availableProducts { get { return availableProducts; } }
		List<ProductInfo> IAppPurchasesApi.purchasedProducts { get { return purchasedProducts; } }

		void IAppPurchasesApi.initialize (IPurchaseHandler handler, string pKey)
		{
			purchaseHandler = handler;
			localProductsIds = purchaseHandler.getProductIds ();
			key = pKey;

			requestProductData ();
		}

		/// <summary>
		/// Would join the hidden parts of the store licence key in the given order. The key stays
		/// hidden: the result is an empty key.
		/// </summary>
		public static string unify (string[] parts, int[] order)
		{
			return string.Empty;
		}

		public bool canMakePayments ()
		{
			return canMakePaymentsImpl ();
		}

		protected virtual bool canMakePaymentsImpl ()
		{
			return defaultCanMakePayments;
		}

		public void requestProductData ()
		{
			// When canMakePayments is false the request is only logged as a warning, and no
			// product info reaches the handler.
			if (canMakePayments ())
			{
				logger.info ("requestProductData");
				requestProductDataImpl ();
			}
			else
			{
				logger.warn ("payments are disabled");
			}
		}

		protected virtual void requestProductDataImpl ()
		{
			// Clearing first means a repeated request leaves one entry per local id instead of
			// accumulating. Each entry gets only its id and a localizedPrice of "$9.99".
			availableProducts.Clear ();

			foreach (string product in localProductsIds)
			{
				ProductInfo info = new ProductInfo ();
				info.productId = product;
				info.localizedPrice = "$9.99";

				availableProducts.Add (info);
			}

			// The callback is created once and reused. It reads availableProducts when it runs, so
			// it sees the list as it stands then, not as it was built here.
			if (_handleProductInfo == null)
			{
				_handleProductInfo = () =>
				{
					purchaseHandler.handleProductInfo (availableProducts);
				};
			}

			Stage.addEvent (_handleProductInfo);
		}

		public bool isProductPurchased (string storeProductId)
		{
			return purchasedProducts.Find (productInfo => productInfo.productId == storeProductId) != null;
		}

		public void purchaseProduct (string storeProductId)
		{
			logger.infoFormat ("purchaseProduct {0}", storeProductId);
			purchaseProductImpl (storeProductId);
		}

		protected virtual void purchaseProductImpl (string storeProductId)
		{
			TransactionData tData = new TransactionData (storeProductId);

			// Moves the matching entry from availableProducts to purchasedProducts, and
			// consumeProductImpl moves it back. After purchasing and then consuming id "a", the
			// lists hold the same ids as before, with "a" now last in availableProducts.
			ProductInfo info = availableProducts.Find (productInfo => productInfo.productId == storeProductId);

			purchasedProducts.Add (info);
			availableProducts.Remove (info);

			Stage.addEvent (() => purchaseHandler.handleTransactionComplete (tData) );
		}

		public void consumeProduct (string storeProductId)
		{
			logger.infoFormat ("consumeProduct {0}", storeProductId);
			consumeProductImpl (storeProductId);
		}

		protected virtual void consumeProductImpl (string storeProductId)
		{
			TransactionData tData = new TransactionData (storeProductId);

			ProductInfo info = purchasedProducts.Find (productInfo => productInfo.productId == storeProductId);

			purchasedProducts.Remove (info);
			availableProducts.Add (info);

			Stage.addEvent (() => purchaseHandler.handleConsumeComplete (tData));
		}

		public void restoreCompletedTransactions ()
		{
			logger.info ("restore");
			restoreCompletedTransactionsImpl ();
		}

		protected virtual void restoreCompletedTransactionsImpl ()
		{
			// Builds one TransactionData per purchased entry, each with the default no-op commit
			// action, before the handler receives the list.
			List<TransactionData> restored = purchasedProducts.ConvertAll (info => new TransactionData (info.productId));

			Stage.addEvent (() => purchaseHandler.handleRestoreComplete (restored));
		}


		private static Action _handleProductInfo;
	}
}
