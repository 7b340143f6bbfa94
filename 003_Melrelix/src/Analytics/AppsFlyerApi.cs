/*
 * Holds analytics keys in a singleton created by initialize and records events only by writing
 * them to the log; instance stays null until initialize runs.
 */
using ActionLib.Common.Logging;
using Newtonsoft.Json;

namespace Melrelix.Analytics
{
    public class AppsFlyerApi
    {
        private static readonly Logger _logger = Logger.create<AppsFlyerApi>();

        private readonly string _devKey;
        private readonly string _appKey;
        private readonly string _token;

        public static AppsFlyerApi instance { get; private set; }

        private AppsFlyerApi(string devKey, string appKey)
        {
            _devKey = devKey;
            _appKey = appKey;
            // The token joins the app key and then the dev key with a semicolon, e.g. "a" and "d"
            // give "a;d".
            _token = _appKey + ";" + _devKey;

            _logger.infoFormat("initializing: {0}", _appKey);
        }

        public static void initialize(string devKey, string appKey)
        {
            instance = new AppsFlyerApi(devKey, appKey);
        }

        public void logEvent(string value)
        {
            _logger.infoFormat("logEvent: {0}", value);
        }

        public void logEvent(string key, string value)
        {
            _logger.infoFormat("logEvent: {0}, {1}", key, value);
        }
    }
}
