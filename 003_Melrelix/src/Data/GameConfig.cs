using System;
using System.Collections.Generic;
using ActionLib.Platforms;
using ActionLib.Services.AppPurchases;

namespace Melrelix.Data
{
    /// <summary>
    /// Holds one set of per-build settings and keeps a name-keyed registry of every instance
    /// created. The static constructor fills that registry with four prebuilt entries.
    /// </summary>
    public class GameConfig
    {
        /// <summary>
        /// Shared by all instances and written only by the constructor. Field initializers run
        /// before the static constructor body, so this map already exists when the four entries
        /// below register themselves.
        /// </summary>
        private static readonly Dictionary<string, GameConfig> entries = new Dictionary<string, GameConfig>();
        /// <summary>
        /// Uses the Dictionary indexer, so an unknown name throws KeyNotFoundException and a null
        /// name throws ArgumentNullException instead of returning null.
        /// </summary>
        public static readonly Func<string, GameConfig> getEntry = name => entries[name];
        /// <summary>
        /// Reads the name field directly, so for a registered entry getEntry(getName(x)) returns
        /// the instance stored last under that name.
        /// </summary>
        public static readonly Func<GameConfig, string> getName = entry => entry.name;

        /// <summary>
        /// These four are assigned only inside the static constructor, so they are set once, the
        /// first time the class is touched.
        /// </summary>
        public static readonly GameConfig PLAY_MARKET;
        public static readonly GameConfig AMAZON;
        public static readonly GameConfig IOS_FREE;
        public static readonly GameConfig IOS_FULL;

        /// <summary>
        /// Also used as the registry key; changing it later does not re-key the registry.
        /// </summary>
        public string name;
        public PlatformOS os;
        public string appName;
        public string appVersion;
        public string appBundleId;
        public string storageId;
        public bool isLightVersion;
        public bool parentalGateEnabled;
        public bool flurryEnabled;
        public bool appsFlyerEnabled;
        public bool gameCenterEnabled;
        public bool tutorialShopEnabled;
        public bool purchasesEnabled;
        public bool offerPlayTutorialIfNotPlayed;
        public bool cheatsEnabled;
        public bool googleAnalyticsEnabled;
        /// <summary>
        /// Set only on the two Android entries. It stays null on the iOS entries, where
        /// googleAnalyticsEnabled is left at its default false.
        /// </summary>
        public string googleTrackerID;
        public bool showFullVersionButton;
        public string flurryDevKey;
        public string flurryProdKey;
        public string appsFlyerAppKey;
        /// <summary>
        /// The Parse dev fields, parseNetKey and the Apple ids stay null on both Android entries,
        /// while parseAppId and parseRestApiKey are set to empty strings there.
        /// </summary>
        public string parseAppId;
        public string parseRestApiKey;
        public string parseNetKey;
        public string parseAppIdDev;
        public string parseRestApiKeyDev;
        public string parseNetKeyDev;
        public string appleStoreId;
        public string freeAppleStoreId;
        /// <summary>
        /// A delegate rather than a string, so StoreUrlHelper builds the store URL each time this
        /// is called, not when the config is built.
        /// </summary>
        public Func<string> getRateUrl;
        /// <summary>
        /// None of the entries built here sets this, so it stays null unless it is assigned
        /// elsewhere.
        /// </summary>
        public IAppPurchasesApi purchasesApi;

        public GameConfig(string name)
        {
            // The assignment expression stores the name in the field and then uses the same value
            // as the key. A name already present is overwritten, so the later instance wins.
            // Registration happens before any object-initializer values are applied, but the map
            // holds this same instance, so those values are visible through getEntry afterward.
            entries[this.name = name] = this;
        }

        /// <summary>
        /// Registry keys passed to the constructor; getEntry expects these same strings.
        /// </summary>
        public const string V_ANDROID = "android";
        public const string V_AMAZON = "amazon";
        public const string V_IOS_FREE = "ios_free";
        public const string V_IOS_FULL = "ios_full";

        static GameConfig()
        {
            // Each entry is built with the name constructor plus an object initializer. Fields not
            // listed keep their C# defaults, false or null.
            PLAY_MARKET = new GameConfig(V_ANDROID)
                {
                    os = PlatformOS.ANDROID,
                    appName = "Melrelix",
                    appVersion = "1.1.3",
                    appBundleId = "com.cyvotix.melrelixhd",
                    storageId = "Melrelix_a",
                    isLightVersion = false,
                    tutorialShopEnabled = true,
                    purchasesEnabled = true,
                    offerPlayTutorialIfNotPlayed = false,
                    parentalGateEnabled = false,
                    flurryEnabled = true,
                    appsFlyerEnabled = false,
                    gameCenterEnabled = false,
                    googleAnalyticsEnabled = true,
                    googleTrackerID = "GOOGLE_TRACKER_ID_PLAY_MARKET",
                    cheatsEnabled = false,
                    showFullVersionButton = false,
                    flurryDevKey = "FLURRY_DEV_KEY_PLAY_MARKET",
                    flurryProdKey = "FLURRY_PROD_KEY_PLAY_MARKET",
                    appsFlyerAppKey = "",
                    parseAppId = "",
                    parseRestApiKey = "",
                    getRateUrl = () => StoreUrlHelper.getGoogleStoreUrl("com.cyvotix.melrelixhd"),
                };
            // Differs from PLAY_MARKET in gameCenterEnabled, the tracker id, and one Flurry key
            // used for both dev and prod. Its rate URL comes from the Amazon helper.
            AMAZON = new GameConfig(V_ANDROID)
                {
                    os = PlatformOS.ANDROID,
                    appName = "Melrelix",
                    appVersion = "1.1.3",
                    appBundleId = "com.cyvotix.melrelixhd",
                    storageId = "Melrelix_a",
                    isLightVersion = false,
                    tutorialShopEnabled = true,
                    purchasesEnabled = true,
                    offerPlayTutorialIfNotPlayed = false,
                    parentalGateEnabled = false,
                    flurryEnabled = true,
                    appsFlyerEnabled = false,
                    gameCenterEnabled = true,
                    googleAnalyticsEnabled = true,
                    googleTrackerID = "GOOGLE_TRACKER_ID_AMAZON",
                    cheatsEnabled = false,
                    showFullVersionButton = false,
                    flurryDevKey = "FLURRY_KEY_AMAZON",
                    flurryProdKey = "FLURRY_KEY_AMAZON",
                    appsFlyerAppKey = "",
                    parseAppId = "",
                    parseRestApiKey = "",
                    getRateUrl = () => StoreUrlHelper.getAmazonStoreUrl("com.cyvotix.melrelixhd"),
                };
            // The light build: purchases and the tutorial shop are off and showFullVersionButton
            // is on, the reverse of IOS_FULL.
            IOS_FREE = new GameConfig(V_IOS_FREE)
                {
                    os = PlatformOS.IOS,
                    appName = "MelrelixFree",
                    appVersion = "1.1.3",
                    appBundleId = "com.cyvotix.melrelixfree",
                    storageId = "Melrelix_free",
                    isLightVersion = true,
                    tutorialShopEnabled = false,
                    purchasesEnabled = false,
                    offerPlayTutorialIfNotPlayed = false,
                    parentalGateEnabled = true,
                    flurryEnabled = true,
                    appsFlyerEnabled = true,
                    gameCenterEnabled = false,
                    cheatsEnabled = false,
                    showFullVersionButton = true,
                    flurryDevKey = "FLURRY_DEV_KEY_IOS_FREE",
                    flurryProdKey = "FLURRY_PROD_KEY_IOS_FREE",
                    appsFlyerAppKey = "APPSFLYER_APP_KEY",
                    parseAppId = "PARSE_APP_ID_IOS_FREE",
                    parseRestApiKey = "PARSE_REST_API_KEY_IOS_FREE",
                    parseNetKey = "PARSE_NET_KEY_IOS_FREE",
                    parseAppIdDev = "PARSE_APP_ID_DEV",
                    parseRestApiKeyDev = "PARSE_REST_API_KEY_DEV",
                    parseNetKeyDev = "PARSE_NET_KEY_DEV",
                    appleStoreId = "APPLE_STORE_ID_IOS_FREE",
                    getRateUrl = () => StoreUrlHelper.getAppleStoreUrl("APPLE_STORE_ID_IOS_FREE"),
                };
            // Shares the Parse dev credentials with IOS_FREE but has its own store id, bundle id
            // and storageId. It is the only entry here that sets offerPlayTutorialIfNotPlayed to
            // true.
            IOS_FULL = new GameConfig(V_IOS_FULL)
                {
                    os = PlatformOS.IOS,
                    appName = "Melrelix",
                    appVersion = "1.1.3",
                    appBundleId = "com.cyvotix.melrelix",
                    storageId = "Melrelix",
                    isLightVersion = false,
                    tutorialShopEnabled = true,
                    purchasesEnabled = true,
                    offerPlayTutorialIfNotPlayed = true,
                    parentalGateEnabled = true,
                    flurryEnabled = true,
                    appsFlyerEnabled = true,
                    gameCenterEnabled = true,
                    cheatsEnabled = false,
                    showFullVersionButton = false,
                    flurryDevKey = "FLURRY_DEV_KEY_IOS_FULL",
                    flurryProdKey = "FLURRY_PROD_KEY_IOS_FULL",
                    appsFlyerAppKey = "APPSFLYER_APP_KEY",
                    parseAppId = "PARSE_APP_ID_IOS_FULL",
                    parseRestApiKey = "PARSE_REST_API_KEY_IOS_FULL",
                    parseNetKey = "PARSE_NET_KEY_IOS_FULL",
                    parseAppIdDev = "PARSE_APP_ID_DEV",
                    parseRestApiKeyDev = "PARSE_REST_API_KEY_DEV",
                    parseNetKeyDev = "PARSE_NET_KEY_DEV",
                    appleStoreId = "APPLE_STORE_ID_IOS_FULL",
                    getRateUrl = () => StoreUrlHelper.getAppleStoreUrl("APPLE_STORE_ID_IOS_FULL"),
                };
        }
    }
}
