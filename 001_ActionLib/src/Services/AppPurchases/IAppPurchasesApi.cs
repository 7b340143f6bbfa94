using System.Collections.Generic;

namespace ActionLib.Services.AppPurchases
{
    /// <summary>
    /// A store's in-app purchase service as the app uses it; results come back through the
    /// IPurchaseHandler given to initialize.
    /// </summary>
    public interface IAppPurchasesApi
    {
        List<ProductInfo> availableProducts { get; }
        List<ProductInfo> purchasedProducts { get; }

        void initialize(IPurchaseHandler handler, string key);
        void requestProductData();
        void purchaseProduct(string storeProductId);
        void restoreCompletedTransactions();
        bool isProductPurchased(string storeProductId);
        void consumeProduct(string storeProductId);
    }
}
