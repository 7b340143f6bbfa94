/*
 * Implements AppPlatform on Android through the activity in Game.Activity, covering screen size,
 * locale, device identity, URL opening, exit and alert dialogs. A single alert field lets each new
 * alert replace the last one.
 */
using System;
using Android.App;
using Android.Content;
using Microsoft.Xna.Framework;
using String = System.String;

namespace ActionLib.Platforms.Android
{
    public class AndroidPlatform : AppPlatform
    {
        #region Static properties

        public static global::Android.App.Activity mainActivity { get { return (global::Android.App.Activity)Game.Activity; } }

        #endregion

        #region Fields

        AlertDialog _currentAlert;

        #endregion

        #region Overriden methods

        protected override DeviceType getDeviceType()
        {
            return DeviceType.IPHONE4;
        }

        protected override Point getDeviceSize()
        {
            var display = ((global::Android.App.Activity)Game.Activity).WindowManager.DefaultDisplay;
            return new Point(display.Width, display.Height);
        }

        protected override Point getAppSize()
        {
            return getDeviceSize();
        }

        protected override void configure()
        {
            this.assetPath = String.Empty;
            this.langId = mainActivity.Resources.Configuration.Locale.Language;
            // deviceUid is Settings.Secure.AndroidId, read through the application context's
            // content resolver.
            this.deviceUid = global::Android.Provider.Settings.Secure.GetString(mainActivity.ApplicationContext.ContentResolver, global::Android.Provider.Settings.Secure.AndroidId);
        }

        protected override void exitImpl()
        {
            mainActivity.Finish();
        }

        public override string getDeviceName()
        {
            return String.Format("{0} {1}", global::Android.OS.Build.Manufacturer, global::Android.OS.Build.Model);
        }

        protected override void openUrlImpl(string url)
        {
            try
            {
                var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
                // NewTask is needed because the activity is started from the application context,
                // which is not an Activity.
                intent.AddFlags(ActivityFlags.NewTask);
                mainActivity.ApplicationContext.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                // ActivityNotFoundException means no installed app handles the URI, so the user is
                // told through a debug alert instead of the exception escaping.
                showDebugAlert("Error", "Can't find browser", true);
            }
        }

        /// <summary>
        /// Only one alert is tracked; any alert still shown is dismissed before the new one opens.
        /// </summary>
        public override void showDebugAlert(string title, string message, bool okButton)
        {
            if (_currentAlert != null)
            {
                _currentAlert.Dismiss();
                _currentAlert = null;
            }

            var builder = new AlertDialog.Builder(mainActivity);
            if (okButton)
            {
                // The empty handler is enough, since a positive button click dismisses the dialog.
                // Without okButton the dialog has no button and stays until it is cancelled or
                // replaced by the next call.
                builder.SetPositiveButton("Ok", (sender, args) =>
                {
                });
            }
            builder.SetTitle(title);
            builder.SetMessage(message);

            _currentAlert = builder.Show();
        }

        protected override void rateApplicationImpl()
        {
            // Builds the store URI from the package name and reuses openUrlImpl, so a device
            // without a store app gets the same error alert.
            openUrlImpl("market://details?id=" + mainActivity.PackageName);
        }

        #endregion
    }
}
