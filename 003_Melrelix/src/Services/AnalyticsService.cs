/*
 * Sends analytics events to Flurry, AppsFlyer and Google Analytics according to the game
 * configuration. initialize reads the enable flags and keys into static fields and sets up each
 * enabled service. Until it runs, every flag is false, so all the logging methods silently do
 * nothing. Most logging calls go only to Flurry. Purchases also go to AppsFlyer in production
 * builds, and Google Analytics receives only the app-start event. A one-shot handler on
 * app.onStartupComplete logs a first-session summary.
 */
using System;
using System.Collections.Generic;

using ActionLib.FlurryIntegration;
using ActionLib.Common.Logging;
using ActionLib.Platforms.Android;

using Melrelix.Analytics;
using Melrelix.Abstracts;
using Microsoft.Xna.Framework;
using ActionLib.Platforms;
using Melrelix.Data;

using Xamarin.GoogleAnalytics;
using Xamarin.GoogleAnalytics.Tracking;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Services
{
    public class AnalyticsService : AppContext
    {
        /// <summary>
        /// These keys are static and filled from gameConfig by initialize. They are shared by every
        /// instance.
        /// </summary>
        private static string APPS_FLYER_KEY;
        private static string PROD_FLURY_KEY;
        private static string DEV_FLURY_KEY;

        /// <summary>
        /// These constants are event names sent as Flurry event keys, and some are also used by
        /// other services, such as RATE_APP in the rating dialog.
        /// </summary>
        public const string IAP_CONFIRMED = "IAP_confirmed";
        public const string IAP_INITIATED = "IAP_initiated";
        public const string IAP_RESTORED = "IAP_restored";
        public const string IAP_FAILED = "IAP_failed";
        public const string IAP_TRY_TO_RESTORE = "IAP_try_to_restore";
        public const string SKIP_LEVEL = "Skip Level";
        public const string RESET_GAME = "Reset game";
        public const string CREDITS_SCREEN = "Screen-CreditsScreen";
        public const string MOVIE_SHOP_SCREEN = "Screen-MovieShopScreen";
        public const string LEVEL_SELECT_SCREEN = "Screen-LevelSelectScreen";
        public const string PACK_SELECT_SCREEN = "Screen-PackSelectScreen";
        public const string MAIN_MENU = "Screen-MainMenu";
        public const string LEVEL_COMPLETE_SCREEN = "Screen-LevelCompleteScreen";
        public const string PACK_COMPLETE_SCREEN = "Screen-PackCompleteScreen";
        public const string INTRO_SCREEN = "Screen-IntroScreen";
        public const string GOTO_FULL_VERSION = "Goto full version";
        public const string GOTO_FACEBOOK_PAGE = "Goto Facebook page";
        public const string GOTO_PRIVACY_POLICY = "Goto privacy policy";
        public const string DIALOG_HELP = "Dialog-Help";
        public const string GAME_CENTER = "GameCenter";
        public const string TWITER = "Twiter";
        public const string PARENTS_GATE = "Parents_gate";
        public const string JOIN_FACEBOOK = "Join Facebook";
        public const string RATE_APP = "Rate-App";
        public const string APP_START = "App Start";
        public const string PACK_UNLOCKED_DIALOG = "Pack unlocked dialog";
        public const string ALL_PACKS_COMPLETED = "All packs complete screen";

        private static FlurryApi flurry
        {
            get { return FlurryApi.instance; }
        }

        private static AppsFlyerApi flyer
        {
            get { return AppsFlyerApi.instance; }
        }
        private static Logger _logger;
        /// <summary>
        /// The flags are static, so one initialize call enables or disables logging for every
        /// instance, including the static logTimedEvent.
        /// </summary>
        private static bool _appsFlyerEnabled;
        private static bool _flurryEnabled;
        private static bool _googleEnabled;
        private Tracker _googleTracker;

        public AnalyticsService()
        {
        }

        /// <summary>
        /// Must run before any logging is expected. It copies the config first because the setup
        /// steps below depend on those flags and keys.
        /// </summary>
        public void initialize()
        {
            _logger = Logger.create<AnalyticsService>();

            _appsFlyerEnabled = gameConfig.appsFlyerEnabled;
            _flurryEnabled = gameConfig.flurryEnabled;
            _googleEnabled = gameConfig.googleAnalyticsEnabled;

            APPS_FLYER_KEY = gameConfig.appsFlyerAppKey;
            PROD_FLURY_KEY = gameConfig.flurryProdKey;
            DEV_FLURY_KEY = gameConfig.flurryDevKey;

            // AppsFlyer starts only when the build is production and the config enables it. It is
            // passed the configured app key together with the Apple store id.
            if(app.isProduction && _appsFlyerEnabled)
            {
                AppsFlyerApi.initialize(APPS_FLYER_KEY, app.gameConfig.appleStoreId);
            }

            if(_flurryEnabled)
            {
                // Non-production builds send to the development key, which keeps test events apart
                // from production data.
                string key = !app.isProduction ? DEV_FLURY_KEY : PROD_FLURY_KEY;
                FlurryApi.initialize(key);
            }

            // The handler removes itself when it runs, so the first-session check happens once per
            // initialize call.
            app.onStartupComplete += logFirstSessionEvent;

            if(_googleEnabled)
            {
                setupGoogleAnalytics();
            }
        }

        public void setupGoogleAnalytics()
        {
            _googleTracker = Xamarin.GoogleAnalytics.Tracking.GoogleAnalytics.GetInstance(AndroidPlatform.mainActivity).GetTracker(gameConfig.googleTrackerID);

            // Turns on Google Analytics debug mode for both the debug and release build
            // configurations.
            if (app.buildConfig == BuildConfig.CFG_DEBUG || app.buildConfig == BuildConfig.CFG_RELEASE)
            {
                Xamarin.GoogleAnalytics.Tracking.GoogleAnalytics.GetInstance(Microsoft.Xna.Framework.Game.Activity.ApplicationContext).SetDebug(true);
            }

            // Sends a single APP_START event under the "Common" category as soon as the tracker
            // exists.
            _googleTracker.TrackEvent("Common", APP_START, APP_START, new Java.Lang.Long(77L));

        }

        public void logEvent(string value)
        {
            if(_flurryEnabled)
            {
                flurry.logEvent(value);
            }
        }

        /// <summary>
        /// Passes paramName with an empty value through Flurry's three-argument overload. The
        /// overload below instead wraps its name and value in a dictionary.
        /// </summary>
        public void logEvent(string value, string paramName)
        {
            if (_flurryEnabled)
            {
                flurry.logEvent(value, paramName, string.Empty);
            }
        }

        public void logEvent(string key, string paramName, string paramValue)
        {
            if (_flurryEnabled)
            {
                flurry.logEvent(key, new Dictionary<string, string>  { { paramName, paramValue } });
            }
        }

        public void logEvent(string eventName, Dictionary<string, string> dict)
        {
            if (_flurryEnabled)
            {
                flurry.logEvent(eventName, dict);
            }
        }

        /// <summary>
        /// This is the only static logger, and it still depends on _flurryEnabled having been set
        /// by initialize.
        /// </summary>
        public static void logTimedEvent(string eventName, Dictionary<string, string> dict)
        {
            if (_flurryEnabled)
            {
                flurry.logTimedEvent(eventName, dict);
            }
        }

        public void endTimedEvent(string eventName)
        {
            if (_flurryEnabled)
            {
                flurry.endTimedEvent(eventName);
            }
        }


        public void endTimedEvent(string eventName, Dictionary<string, string> dict)
        {
            if (_flurryEnabled)
            {
                flurry.endTimedEvent(eventName, dict);
            }
        }


        /// <summary>
        /// Flurry gets IAP_CONFIRMED with the product id, and AppsFlyer gets the product id and
        /// price only when the build is production and AppsFlyer is enabled.
        /// </summary>
        public void logPurchase(StuffData stuff)
        {

            if (_flurryEnabled)
            {
                flurry.logEvent(IAP_CONFIRMED, "stuff", stuff.productId);
            }

            if (app.isProduction && _appsFlyerEnabled)
            {
                flyer.logEvent(stuff.productId, stuff.price);
            }
        }

        /// <summary>
        /// Uses the exception message both as the error identifier and as the message, and passes
        /// the exception itself along with them.
        /// </summary>
        public void logError(Exception exception)
        {
            if (_flurryEnabled)
            {
                flurry.logError(exception.Message, exception.Message, exception);
            }
        }

        /// <summary>
        /// Unsubscribes before doing anything else. It logs only when appData.sessionCount is
        /// exactly 2, sending the completed levels, wings and movie-watch totals as strings.
        /// </summary>
        private void logFirstSessionEvent()
        {
            app.onStartupComplete -= logFirstSessionEvent;

            if (appData.sessionCount == 2 && _flurryEnabled)
            {
                flurry.logEvent("1st_session_completed", new Dictionary<string, string> 
                    { 
                        { "levels number", appData.totalCompletedLevels.ToString() },
                        { "wings number", appData.totalWings.ToString() },
                        { "walkthrough", appData.totalMovieWatchCount.ToString() }
                    });
            }
        }


    }
}
