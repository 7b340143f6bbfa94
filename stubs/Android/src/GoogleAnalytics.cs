// Stand-in for Xamarin.GoogleAnalytics (the Google Analytics v3 tracker): nothing is sent over the
// network; each tracker logs and records the hits it is sent.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Xamarin.GoogleAnalytics.Tracking
{
    public sealed class GoogleAnalytics : Java.Lang.Object
    {
        static readonly GoogleAnalytics _instance = new GoogleAnalytics();

        readonly Dictionary<string, Tracker> _trackers = new Dictionary<string, Tracker>();

        GoogleAnalytics()
        {
        }

        /// <summary>
        /// In debug mode hits are also logged.
        /// </summary>
        public bool debug { get; private set; }

        public static GoogleAnalytics GetInstance(Context context)
        {
            return _instance;
        }

        public void SetDebug(bool debug)
        {
            this.debug = debug;
        }

        public Tracker GetTracker(string trackingId)
        {
            lock (_trackers)
            {
                Tracker tracker;
                if (!_trackers.TryGetValue(trackingId, out tracker))
                {
                    tracker = new Tracker(this, trackingId);
                    _trackers.Add(trackingId, tracker);
                }
                return tracker;
            }
        }
    }

    public sealed class Tracker : Java.Lang.Object
    {
        readonly GoogleAnalytics _analytics;
        readonly List<string> _hits = new List<string>();

        internal Tracker(GoogleAnalytics analytics, string trackingId)
        {
            _analytics = analytics;
            this.trackingId = trackingId;
        }

        public string trackingId { get; }

        /// <summary>
        /// The hits sent so far, oldest first, as "event category/action/label/value".
        /// </summary>
        public string[] hits
        {
            get
            {
                lock (_hits)
                {
                    return _hits.ToArray();
                }
            }
        }

        public void TrackEvent(string category, string action, string label, Java.Lang.Long value)
        {
            string hit = string.Format("event {0}/{1}/{2}/{3}", category, action, label, value);
            lock (_hits)
            {
                _hits.Add(hit);
            }
            if (_analytics.debug)
            {
                Console.WriteLine("I/GAV3: {0} {1}", trackingId, hit);
            }
        }
    }
}
