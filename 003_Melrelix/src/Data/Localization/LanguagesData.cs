/*
 * Registers a fixed set of languages, each with a short id and the sprite for its main-menu
 * language button, in a static table keyed by id. Each static instance adds itself to that table
 * from its constructor, so the table is filled once the class is initialized. getEntry and getName
 * map between entries and ids.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using ActionLib.Common;
using ActionLib.Engine.Resources;
using Melrelix.Bundles;

namespace Melrelix.Data.Localization
{
    internal class LanguagesData
    {
        /// <summary>
        /// Declared above the language instances so that it already exists when their constructors
        /// run, because static field initializers run in textual order.
        /// </summary>
        static readonly Dictionary<string, LanguagesData> _entries = new Dictionary<string, LanguagesData>();
        public static ICollection<LanguagesData> entries { get { return _entries.Values; } }

        /// <summary>
        /// Throws KeyNotFoundException for an id that was never registered.
        /// </summary>
        public static readonly Func<string, LanguagesData> getEntry = (id) => { return _entries[id]; };
        public static readonly Func<LanguagesData, string> getName = (entry) => { return entry.id; };


        public string id;
        public static readonly LanguagesData ENGLISH = new LanguagesData("en") { mainMenuButtonResource = CommonBundle.button_language_gbr };
        public static readonly LanguagesData RUSSIAN = new LanguagesData("ru") { mainMenuButtonResource = CommonBundle.button_language_rus };
        public static readonly LanguagesData SPANISH = new LanguagesData("es") { mainMenuButtonResource = CommonBundle.button_language_esp };
        public static readonly LanguagesData GERMAN = new LanguagesData("de") { mainMenuButtonResource = CommonBundle.button_language_deu };
        public static readonly LanguagesData FRENCHE = new LanguagesData("fr") { mainMenuButtonResource = CommonBundle.button_language_fra };
        public static readonly LanguagesData portuguese = new LanguagesData("pt") { mainMenuButtonResource = CommonBundle.button_language_bra };
        public static readonly LanguagesData UKRAINIAN = new LanguagesData("ua") { mainMenuButtonResource = CommonBundle.button_language_ukr };
        
        public SpriteResource mainMenuButtonResource;

        public LanguagesData(string id)
        {
            // A second instance with the same id replaces the earlier one in the table.
            _entries[this.id = id] = this;
        }
    }
}
