/*
 * Stands in for a Flurry session: initialize creates the static instance, and each call writes one
 * info log line describing the event. Nothing is stored or timed, so a start and its end are only
 * matched by name in the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActionLib.Common.Logging;

namespace ActionLib.FlurryIntegration
{
    /// <summary>
    /// Analytics session for the Flurry service. The service cannot be reached from here, so each
    /// call logs what it would send.
    /// </summary>
    public class FlurryApi
    {
        private static readonly Logger _logger = Logger.create<FlurryApi>();

        /// <summary>
        /// Stays null until initialize; each call replaces it.
        /// </summary>
        public static FlurryApi instance { get; private set; }

        public static void initialize(string apiKey)
        {
            instance = new FlurryApi();
            _logger.infoFormat("start session, key {0}", apiKey);
        }

        public void logEvent(string eventName)
        {
            _logger.infoFormat("event {0}", eventName);
        }

        public void logEvent(string eventName, string paramName, string paramValue)
        {
            // The single pair is logged in the same "{name=value}" form as a dictionary.
            logEvent(eventName, new Dictionary<string, string> { { paramName, paramValue } });
        }

        public void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            _logger.infoFormat("event {0} {1}", eventName, format(parameters));
        }

        public void logTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            _logger.infoFormat("timed event start {0} {1}", eventName, format(parameters));
        }

        public void endTimedEvent(string eventName)
        {
            _logger.infoFormat("timed event end {0}", eventName);
        }

        public void endTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            _logger.infoFormat("timed event end {0} {1}", eventName, format(parameters));
        }

        public void logError(string errorId, string message, Exception exception)
        {
            // Only the exception's type name is logged, not its message.
            _logger.infoFormat("error {0}: {1} ({2})", errorId, message, exception.GetType().Name);
        }

        private static string format(Dictionary<string, string> parameters)
        {
            // {a:1, b:2} gives "{a=1, b=2}", in the dictionary's enumeration order; an empty one
            // gives "{}".
            return "{" + string.Join(", ", parameters.Select(pair => pair.Key + "=" + pair.Value)) + "}";
        }
    }
}
