/*
 * Builds the handler wrapper together with the connection and attempts Connect only when some
 * installed service answers the billing bind intent. Otherwise it shows a debug alert and raises
 * an unknown in-app billing error.
 */
using ActionLib.Platforms;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Xamarin.InAppBilling;

namespace ActionLib.Services.AppPurchases.Android
{
	internal class InAppServiceBillingConnectionCover : InAppBillingServiceConnection
	{
		private readonly Activity _activity;

		public InAppBillingHandlerCover BillingHandlerCover { get; private set; }

		public InAppServiceBillingConnectionCover(Activity activity, string publicKey)
			: base(activity, publicKey)
		{
			_activity = activity;
			// Created in the constructor so the wrapper subscribes to OnConnected before
			// ConnectCover can call Connect.
			BillingHandlerCover = new InAppBillingHandlerCover(this);
		}


		public void ConnectCover()
		{
			PackageManager packageManager = _activity.PackageManager;

			Intent intent = new Intent("com.android.vending.billing.InAppBillingService.BIND");

			if (packageManager.QueryIntentServices(intent, 0).Count == 0)
			{
				AppPlatform.instance.showDebugAlert(" ", "Please check Google Play for updates");
				RaiseOnInAppBillingError(InAppBillingErrorType.Unknown, "com.android.vending.billing.InAppBillingService  not found");
				return;
			}

			Connect();
		}
	}
}
