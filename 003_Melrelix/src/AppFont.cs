/*
 * Named font presets: each static instance pairs a font resource with a scale and registers itself
 * by name in a shared dictionary when constructed. Presets can then be listed through entries or
 * looked up through getEntry and getName.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;

namespace Melrelix
{
    class AppFont : DisplayFont
    {
        /// <summary>
        /// Declared before the presets so it is initialized first; static initializers run in
        /// textual order and each preset constructor writes into it.
        /// </summary>
        private static readonly Dictionary<string, AppFont> _entries = new Dictionary<string, AppFont>();
        /// <summary>
        /// Throws KeyNotFoundException for a name that no preset registered.
        /// </summary>
        public static readonly Func<string, AppFont> getEntry = (name => _entries[name]);
        public static readonly Func<AppFont, string> getName = (entry => entry.name);

        private const float K = 0.66f;
        /// <summary>
        /// Each size is n / 50 * K, so FONT_SIZE_30 is 0.6 * 0.66 = 0.396.
        /// </summary>
        private const float FONT_SIZE_20 = 20 / 50f * K; // 0.26400003f
        private const float FONT_SIZE_25 = 25 / 50f * K; // 0.33f
        private const float FONT_SIZE_30 = 30 / 50f * K; // 0.39600003f
        private const float FONT_SIZE_35 = 35 / 50f * K; // 0.462f
        private const float FONT_SIZE_40 = 40 / 50f * K; // 0.52800006f
        private const float FONT_SIZE_50 = 50 / 50f * K; // 0.66f
        private const float FONT_SIZE_45 = 45 / 50f * K; // 0.594f
        private const float FONT_SIZE_70 = 70 / 50f * K; // 0.924f
        private const float FONT_SIZE_75 = 75 / 50f * K; // 0.99f
        
        public static Vector2 blueShadowOffset = new Vector2(0, 2);


        public static ICollection<AppFont> entries
        {
            get { return _entries.Values; }
        }

        public static readonly AppFont FONT_20 = new AppFont("FONT_20") { resource = CommonBundle.font1, scale = FONT_SIZE_20 };
        public static readonly AppFont FONT_25 = new AppFont("FONT_25") { resource = CommonBundle.font1, scale = FONT_SIZE_25 };
        public static readonly AppFont FONT_30 = new AppFont("FONT_30") { resource = CommonBundle.font1, scale = FONT_SIZE_30 };
        /// <summary>
        /// Same scale as FONT_30, but drawn from the location bundle's font.
        /// </summary>
        public static readonly AppFont LOC_FONT_30 = new AppFont("LOC_FONT_30") { resource = LocBundle.loc_font1, scale = FONT_SIZE_30 };
        public static readonly AppFont FONT_35 = new AppFont("FONT_35") { resource = CommonBundle.font1, scale = FONT_SIZE_35 };
        public static readonly AppFont FONT_40 = new AppFont("FONT_40") { resource = CommonBundle.font1, scale = FONT_SIZE_40 };
        public static readonly AppFont LOC_FONT_40 = new AppFont("LOC_FONT_40") { resource = LocBundle.loc_font1, scale = FONT_SIZE_40 };
        public static readonly AppFont FONT_45 = new AppFont("FONT_45") { resource = CommonBundle.font1, scale = FONT_SIZE_45 };
        /// <summary>
        /// Uses K directly, which equals FONT_SIZE_50.
        /// </summary>
        public static readonly AppFont FONT_50 = new AppFont("FONT_50") { resource = CommonBundle.font1, scale = K };
        public static readonly AppFont FONT_70 = new AppFont("FONT_70") { resource = CommonBundle.font1, scale = FONT_SIZE_70 };
        public static readonly AppFont FONT_75 = new AppFont("FONT_75") { resource = CommonBundle.font1, scale = FONT_SIZE_75 };

        public string name;

        public AppFont(string name)
        {
            // Registers under its name; a later font with the same name replaces the earlier
            // entry.
            _entries[this.name = name] = this;
        }
    }
}
