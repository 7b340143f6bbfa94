/*
 * Boots the shared game on Android. OnCreate records the build config, runs base setup, hands this
 * activity to the XNA framework, attaches the Play Market purchase API to GameConfig, creates the
 * Application with both, and then shows the game window. OnActivityResult passes activity results
 * on to that purchase API.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using ActionLib.Platforms.Android;
using Melrelix;
using ActionLib.Services.AppPurchases.Android.PlayMarket;
using Melrelix.Data;
using ActionLib.Display;

namespace Melrelix.Android
{
	[Activity (Label = "Melrelix", MainLauncher = false, Icon = "@drawable/icon", 
		ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard,
		ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.Main",
		LaunchMode = LaunchMode.SingleTop,
		AlwaysRetainTaskState = true)]
	public class MainActivity : AndroidActivityBase
	{
		public static BuildConfig buildConfig;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			buildConfig = BuildConfig.CFG_APP_STORE;

			base.OnCreate (savedInstanceState);

			Microsoft.Xna.Framework.Game.Activity = this;
			
			// This must come before createInstance, because createInstance receives
			// GameConfig.PLAY_MARKET with this API already attached.
			GameConfig.PLAY_MARKET.purchasesApi = new AppPurchasesApiAndroid ();
			Application.createInstance (buildConfig, GameConfig.PLAY_MARKET);

			SetContentView(((Microsoft.Xna.Framework.Game)Stage.xnaGame).Window);
		}

		/// <summary>
		/// This casts with `as`, so the call works only when the purchase API is an
		/// AppPurchasesApiAndroid.
		/// </summary>
		protected override void OnActivityResult (int requestCode, Result resultCode, global::Android.Content.Intent data)
		{
			((Application.instance.purchases.api as AppPurchasesApiAndroid)).onActivityResult(
				requestCode, resultCode, data
			);
		}
	}	//	class
}
