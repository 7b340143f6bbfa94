/*
 * Shows an Android dialog asking the player to rate the app. It offers three buttons, and each one
 * logs a RATE_APP analytics event with its own label, updates appData.showRateThisAppAlert and
 * then dismisses the dialog. Only the "later" choice leaves the flag true; rating and cancelling
 * both clear it. Instances exist only through the static show method, which builds a fresh dialog
 * on every call.
 */
using System;

using Android.App;
using Android.Widget;
using Android.Views;

using ActionLib.Platforms.Android;

using Melrelix.Abstracts;
using Melrelix.Services;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Platforms
{
    class RateThisAppAlert : AppContext
    {
        private RateThisAppAlert() : base()
        {

        }

        /// <summary>
        /// Needs AndroidPlatform.mainActivity to be set already, because the dialog and all of its
        /// views are created against that activity.
        /// </summary>
        public static void show()
        {
            RateThisAppAlert alert = new RateThisAppAlert();
            alert.showAlert();
        }

        private void showAlert()
        {
            Activity activity = AndroidPlatform.mainActivity;

            Dialog dialog = new Dialog(activity);
            dialog.SetTitle(messages.rateAlertCaption);

            LinearLayout linear = new LinearLayout(activity);
            linear.Orientation = Orientation.Vertical;

            TextView textView = new TextView(activity);
            textView.Text = messages.rateAlertDescription;
            textView.Gravity = GravityFlags.Center;
            // Fixes the description width at 240 pixels and adds 10 pixels of padding below it,
            // which separates the text from the buttons.
            textView.SetWidth(240);
            textView.SetPadding(4, 0, 4, 10);
            linear.AddView(textView);

            Button btnVoting = new Button(activity);
            btnVoting.Text = messages.rateAlertYes;
            // Each handler runs its action before calling Dismiss, so the analytics event and the
            // flag update happen even though the dialog closes.
            btnVoting.Click += (sender, args) => {
                onRateClick();
                dialog.Dismiss();
            };
            linear.AddView(btnVoting);

            Button btnLater = new Button(activity);
            btnLater.Text = messages.rateAlertLater;
            btnLater.Click += (sender, args) =>
            {
                onLaterClick();
                dialog.Dismiss();
            };
            linear.AddView(btnLater);

            Button btnCancel = new Button(activity);
            btnCancel.Text = messages.rateAlertNo;
            btnCancel.Click += (sender, args) =>
            {
                onCancelClick();
                dialog.Dismiss();
            };
            linear.AddView(btnCancel);

            dialog.SetContentView(linear);
            dialog.Show();
        }

        /// <summary>
        /// Logs "rate", opens the rating destination through Navigation and clears the flag.
        /// </summary>
        private void onRateClick()
        {
            app.analytics.logEvent(AnalyticsService.RATE_APP, "rate");
            Navigation.rateApp();
            appData.showRateThisAppAlert = false;
        }

        private void onCancelClick()
        {
            app.analytics.logEvent(AnalyticsService.RATE_APP, "cancel");
            appData.showRateThisAppAlert = false;
        }

        /// <summary>
        /// The only choice that sets the flag to true.
        /// </summary>
        private void onLaterClick()
        {
            app.analytics.logEvent(AnalyticsService.RATE_APP, "later");
            appData.showRateThisAppAlert = true;
        }

    }
}
