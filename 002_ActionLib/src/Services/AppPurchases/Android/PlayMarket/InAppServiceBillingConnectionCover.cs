/*
 * Extends the library's service connection with a handler cover built in the constructor, and with
 * a connect step that first checks that a service answering the billing bind intent is installed.
 * When none is found it shows a debug alert and raises a billing error with code 0 instead of
 * connecting.
 */
using Xamarin.InAppBilling;
using Android.Content;
using Android.App;
using Android.Content.PM;
using ActionLib.Platforms;

namespace ActionLib.Services.AppPurchases.Android.PlayMarket
{
	class InAppServiceBillingConnectionCover : InAppBillingServiceConnection
	{
		readonly Activity _activity;
		public InAppBillingHandlerCover BillingHandlerCover { get; private set; }
		
		public InAppServiceBillingConnectionCover (Activity activity, string publicKey) : base(activity, publicKey)
		{
			_activity = activity;
			// Created before any connect, so its connect and disconnect subscriptions catch the
			// first connection.
			BillingHandlerCover = new InAppBillingHandlerCover(this);
		}

		public void ConnectCover()
		{
			var pm = _activity.PackageManager;
			var serviceIntent = new Intent("com.android.vending.billing.InAppBillingService.BIND");
			var resolveInfo = pm.QueryIntentServices(serviceIntent, 0);
			if (resolveInfo.Count == 0)
			{
				AppPlatform.instance.showDebugAlert("Error", "please update Android Market", true);
				RaiseOnInAppBillingError(0, "com.android.vending.billing.InAppBillingService  not found");
				return;
			}
			
			Connect();
		}
	}
}
