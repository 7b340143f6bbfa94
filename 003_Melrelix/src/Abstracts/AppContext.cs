/*
 * Static shortcuts to the running Application's size, configuration, data and localized messages,
 * each read from Application.instance at call time.
 */
using ActionLib.Engine;
using Melrelix.Data;
using Melrelix.Data.Localization;
using Microsoft.Xna.Framework;

namespace Melrelix.Abstracts
{
    public class AppContext
    {
        /// <summary>
        /// Unlike the other members this is a stored value, set by Application.initPlatform from
        /// Stage.size.
        /// </summary>
        public static Rectangle appBounds;

        public static Vector2 appSize { get { return Application.instance.size; } }

        public static Rectangle appSizeRect { get { return Application.instance.sizeRect; } }

        public static Application app { get { return Application.instance; } }

        protected static GameConfig gameConfig { get { return Application.instance.gameConfig; } }

        public static AppData appData { get { return Application.instance.data; } }

        public static LocalizedMessages messages { get { return Application.instance.data.messages; } }
    }
}
