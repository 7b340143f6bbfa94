// Stand-in for Xamarin.InAppBilling (Google Play in-app billing v3) and, as PlayStore, for the
// Play Store that answers it. The store lists every product it is asked for; it answers each
// purchase later on the UI thread, not paid (cancelled by the user), unless a test's own call
// (PlayStore.payNextPurchase) makes it answer the next one paid. Only purchase data the store
// itself signed passes Security.VerifyPurchase.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Newtonsoft.Json;

namespace Xamarin.InAppBilling
{
    public enum InAppBillingErrorType
    {
        Unknown = 0
    }

    public static class Billing
    {
        public const int APIVersion = 3;
    }

    public static class BillingResult
    {
        public const int OK = 0;
        public const int UserCancelled = 1;
    }

    public static class ItemType
    {
        public const string Product = "inapp";
    }

    /// <summary>
    /// Extras of the purchase result intent.
    /// </summary>
    public static class Response
    {
        public const string Code = "RESPONSE_CODE";
        public const string InAppPurchaseData = "INAPP_PURCHASE_DATA";
        public const string InAppDataSignature = "INAPP_DATA_SIGNATURE";
    }

    public class Product
    {
        public string ProductId { get; set; }
        public string Price { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
    }

    public class Purchase
    {
        public string OrderId { get; set; }
        public string PackageName { get; set; }
        public string ProductId { get; set; }
        public long PurchaseTime { get; set; }
        public int PurchaseState { get; set; }
        public string DeveloperPayload { get; set; }
        public string PurchaseToken { get; set; }
    }

    public interface IInAppBillingHandler
    {
        Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType);
        void BuyProduct(string sku, string itemType, string payload);
        void BuyProduct(Product product);
        void HandleActivityResult(int requestCode, Result resultCode, Intent data);
        IList<Purchase> GetPurchases(string itemType);
        bool ConsumePurchase(Purchase purchase);
        bool ConsumePurchase(string token);
    }

    public static class Security
    {
        /// <summary>
        /// This only checks that the store stub itself recorded this exact key, data and signature.
        /// The library verifies an RSA signature against the public key, so here data signed
        /// anywhere else fails even if its signature is valid.
        /// </summary>
        public static bool VerifyPurchase(string publicKey, string signedData, string signature)
        {
            return PlayStore.isSignedByStore(publicKey, signedData, signature);
        }
    }

    /// <summary>
    /// The connection to the store's billing service; connects at once.
    /// </summary>
    public class InAppBillingServiceConnection : Java.Lang.Object
    {
        readonly Activity _activity;
        readonly string _publicKey;

        public event Action OnConnected;
        public event Action OnDisconnected;
        public event Action<InAppBillingErrorType, string> OnInAppBillingError;

        public InAppBillingServiceConnection(Activity activity, string publicKey)
        {
            _activity = activity;
            _publicKey = publicKey;
        }

        public bool Connected { get; private set; }

        public InAppBillingHandler BillingHandler { get; private set; }

        /// <summary>
        /// This creates the handler and raises OnConnected synchronously inside the call, whereas
        /// the library binds to the Play billing service and connects later. This stub never raises
        /// OnInAppBillingError.
        /// </summary>
        public void Connect()
        {
            BillingHandler = new InAppBillingHandler(_activity, _publicKey);
            Connected = true;
            if (OnConnected != null)
            {
                OnConnected();
            }
        }

        public void Disconnect()
        {
            if (!Connected)
            {
                return;
            }
            if (OnDisconnected != null)
            {
                OnDisconnected();
            }
            Connected = false;
        }

        protected void RaiseOnInAppBillingError(InAppBillingErrorType error, string message)
        {
            if (OnInAppBillingError != null)
            {
                OnInAppBillingError(error, message);
            }
        }
    }

    /// <summary>
    /// Of its events, this stub raises only OnPurchaseConsumed and OnPurchaseConsumedError, and it
    /// has no HandleActivityResult. Purchase results therefore arrive only through the activity's
    /// OnActivityResult.
    /// </summary>
    public class InAppBillingHandler : Java.Lang.Object
    {
        readonly Activity _activity;

        public event Action<int, Bundle> OnGetProductsError;
        public event Action<Bundle> OnInvalidOwnedItemsBundleReturned;
        public event Action<string> OnProductPurchased;
        public event Action<int, Purchase> OnProductPurchaseCompleted;
        public event Action<int, string> OnProductPurchasedError;
        public event Action<string> OnPurchaseConsumed;
        public event Action<int, string> OnPurchaseConsumedError;
        public event Action<Purchase> OnPurchaseFailedValidation;

        internal InAppBillingHandler(Activity activity, string publicKey)
        {
            _activity = activity;
            PublicKey = publicKey;
        }

        public string PublicKey { get; }

        /// <summary>
        /// Every requested sku gets a listing at the store price and the item type is ignored,
        /// whereas the library returns only products that Google Play knows.
        /// </summary>
        public Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType)
        {
            IList<Product> products = skuList.Select(PlayStore.product).ToList();
            return Task.FromResult(products);
        }

        public void BuyProduct(Product product)
        {
            BuyProduct(product.ProductId, ItemType.Product, null);
        }

        /// <summary>
        /// Opens the store's purchase screen; its result reaches the activity's
        /// OnActivityResult (request code 1001) later on the UI thread.
        /// </summary>
        public void BuyProduct(string sku, string itemType, string payload)
        {
            PlayStore.buy(_activity, PublicKey, sku, payload);
        }

        /// <summary>
        /// The item type is ignored, so every owned purchase is returned whatever type is asked
        /// for.
        /// </summary>
        public IList<Purchase> GetPurchases(string itemType)
        {
            return PlayStore.ownedPurchases();
        }

        public bool ConsumePurchase(Purchase purchase)
        {
            return ConsumePurchase(purchase.PurchaseToken);
        }

        public bool ConsumePurchase(string token)
        {
            if (!PlayStore.consume(token))
            {
                if (OnPurchaseConsumedError != null)
                {
                    OnPurchaseConsumedError(PlayStore.ITEM_NOT_OWNED, token);
                }
                return false;
            }
            if (OnPurchaseConsumed != null)
            {
                OnPurchaseConsumed(token);
            }
            return true;
        }
    }

    /// <summary>
    /// The store side: its catalogue, the purchases the user owns and the purchase data it signed.
    /// </summary>
    public static class PlayStore
    {
        public const int PURCHASE_REQUEST_CODE = 1001;
        internal const int ITEM_NOT_OWNED = 8;

        /// <summary>
        /// The price the catalogue lists for every product.
        /// </summary>
        public static string price = "$0.99";

        static readonly object _lock = new object();
        static readonly List<Purchase> _owned = new List<Purchase>();
        static readonly HashSet<string> _signed = new HashSet<string>();
        static bool _payNext;

        /// <summary>
        /// The next purchase is answered paid (once). Only a test calls this.
        /// </summary>
        public static void payNextPurchase()
        {
            lock (_lock)
            {
                _payNext = true;
            }
        }

        /// <summary>
        /// Forgets every owned purchase and signature; the next purchase is answered not paid.
        /// </summary>
        public static void reset()
        {
            lock (_lock)
            {
                _owned.Clear();
                _signed.Clear();
                _payNext = false;
            }
        }

        internal static Product product(string sku)
        {
            return new Product { ProductId = sku, Price = price, Title = sku, Description = sku };
        }

        internal static IList<Purchase> ownedPurchases()
        {
            lock (_lock)
            {
                return _owned.ToList();
            }
        }

        internal static bool consume(string token)
        {
            lock (_lock)
            {
                return _owned.RemoveAll(purchase => purchase.PurchaseToken == token) > 0;
            }
        }

        internal static bool isSignedByStore(string publicKey, string signedData, string signature)
        {
            lock (_lock)
            {
                return _signed.Contains(publicKey + "\n" + signedData + "\n" + signature);
            }
        }

        internal static void buy(Activity activity, string publicKey, string sku, string payload)
        {
            Intent data = new Intent();
            Result result;
            lock (_lock)
            {
                if (_payNext)
                {
                    _payNext = false;
                    Purchase purchase = new Purchase
                    {
                        OrderId = Guid.NewGuid().ToString("N"),
                        PackageName = activity.PackageName,
                        ProductId = sku,
                        PurchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                        PurchaseState = 0,
                        DeveloperPayload = payload,
                        PurchaseToken = Guid.NewGuid().ToString("N")
                    };
                    // The data is serialized with the class's PascalCase property names, unlike
                    // Google Play's purchase data, which uses camelCase keys such as orderId. The
                    // signature is random base64, not an RSA signature.
                    string purchaseData = JsonConvert.SerializeObject(purchase);
                    string signature = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                    _owned.Add(purchase);
                    _signed.Add(publicKey + "\n" + purchaseData + "\n" + signature);
                    data.PutExtra(Response.Code, BillingResult.OK)
                        .PutExtra(Response.InAppPurchaseData, purchaseData)
                        .PutExtra(Response.InAppDataSignature, signature);
                    result = Result.Ok;
                }
                else
                {
                    data.PutExtra(Response.Code, BillingResult.UserCancelled);
                    result = Result.Canceled;
                }
            }
            Console.WriteLine("I/PlayStore: purchase of {0} answered {1}", sku, result == Result.Ok ? "paid" : "not paid (cancelled)");
            ActivityHost.post(() => activity.DispatchActivityResult(PURCHASE_REQUEST_CODE, result, data));
        }
    }
}

namespace Xamarin.InAppBilling.Utilities
{
    public static class IntentExtensions
    {
        /// <summary>
        /// The RESPONSE_CODE extra of a billing result, 0 (OK) when absent.
        /// </summary>
        public static int GetReponseCodeFromIntent(this Intent intent)
        {
            return intent.GetIntExtra(Xamarin.InAppBilling.Response.Code, 0);
        }
    }
}
