using System;
using System.Collections.Generic;
using System.IO;
using ActionLib.Common.Logging;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// Loads and unloads resource bundles. Content paths are relative to the "Content" folder
    /// next to the app, then to contentRoot (an absolute contentRoot replaces both).
    /// </summary>
    public static class ResourceManager
    {
        private const string CONTENT_FOLDER = "Content";

        private static readonly Logger _logger = Logger.create<ResourceBundle>();

        private static readonly List<ResourceBundle> _loadedBundles = new List<ResourceBundle>();

        public static string contentRoot = string.Empty;

        /// <summary>
        /// Chooses the double-resolution sheets ("name@2x") where they exist.
        /// </summary>
        public static bool useHighDefTextures;

        public static string getFullPath(string relative)
        {
            return Path.Combine(AppContext.BaseDirectory, CONTENT_FOLDER, contentRoot, relative);
        }

        /// <summary>
        /// Loads the bundles and keeps every bundle already loaded. Safe to call on a worker
        /// thread while the stage runs.
        /// </summary>
        public static void addBundles(ResourceBundle[] bundles)
        {
            foreach (var bundle in bundles)
            {
                lock (_loadedBundles)
                {
                    if (_loadedBundles.Contains(bundle))
                    {
                        continue;
                    }
                }
                _logger.infoFormat("loading {0}", bundle.GetType().Name);
                bundle.load();
                lock (_loadedBundles)
                {
                    _loadedBundles.Add(bundle);
                }
            }
        }

        /// <summary>
        /// Unloads every loaded bundle that is neither listed nor persistent, then loads the
        /// listed ones.
        /// </summary>
        public static void useBundles(ResourceBundle[] bundles)
        {
            var unused = new List<ResourceBundle>();
            lock (_loadedBundles)
            {
                foreach (var bundle in _loadedBundles)
                {
                    if (!bundle.isPersistent && Array.IndexOf(bundles, bundle) < 0)
                    {
                        unused.Add(bundle);
                    }
                }
                _loadedBundles.RemoveAll(unused.Contains);
            }
            foreach (var bundle in unused)
            {
                _logger.infoFormat("unloading {0}", bundle.GetType().Name);
                bundle.unload();
            }
            addBundles(bundles);
        }

        public static void dispose()
        {
            ResourceBundle[] bundles;
            lock (_loadedBundles)
            {
                bundles = _loadedBundles.ToArray();
                _loadedBundles.Clear();
            }
            foreach (var bundle in bundles)
            {
                bundle.unload();
            }
        }
    }
}
