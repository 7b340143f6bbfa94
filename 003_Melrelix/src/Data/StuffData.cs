/*
 * Keeps a fixed registry of purchasable items, each one created once in the static constructor and
 * indexed by its name. Items whose name contains MOVIES_PREFIX are also indexed in a separate
 * movies table. The product id starts out equal to the name, and getProductIds collects the ids of
 * every registered item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melrelix.Data
{
    public class StuffData
    {
        const string MOVIES_PREFIX = "MOVIES_STAFF";

        /// <summary>
        /// Both tables are filled only from the private constructor, so only this class can add
        /// items.
        /// </summary>
        private static readonly Dictionary<string, StuffData> _entries;
        private static readonly Dictionary<string, StuffData> _movies;

        public static readonly StuffData MOVIES_ALL;
        public static readonly StuffData TEST_1;
        public static readonly StuffData TEST_2;

        public static readonly System.Func<string, StuffData> getEntry;
        public static readonly System.Func<StuffData, string> getName;


        public readonly string name;
        public int stuffCount;

        public string productId;

        public string localizedPrice = string.Empty;
        public string price = string.Empty;

        private StuffData(string name)
        {
            // Assigns the name and registers the item in one step, and a second item with the same
            // name replaces the first in the table.
            _entries[this.name = name] = this;
            productId = name;
            // An ordinal search matches the marker anywhere in the name, not only at its start,
            // and it is case-sensitive.
            if (name.IndexOf(MOVIES_PREFIX, StringComparison.Ordinal) >= 0) {
                _movies[this.name] = this;
            }
        }

        public static ICollection<StuffData> entries
        {
            get { return _entries.Values; }
        }

        public static ICollection<StuffData> movies
        {
            get { return _movies.Values; }
        }

        public static List<string> getProductIds()
        {
            // The order follows the dictionary's enumeration order, not the order in which the
            // items were declared.
            return entries.Select(i => i.productId).ToList();
        }

        static StuffData()
        {
            // The tables must exist before the first item is constructed, because the constructor
            // writes into them.
            _entries = new Dictionary<string, StuffData>();
            _movies = new Dictionary<string, StuffData>();

            // An unknown name throws KeyNotFoundException, and the readDictionary methods catch
            // that exception to skip entries they can't resolve.
            getEntry = name => _entries[name];
            getName = entry => entry.name;

            // The object initializer runs after the constructor has registered the item, but the
            // table holds that same object, so stuffCount and the prices still appear there.
            MOVIES_ALL = new StuffData("walkthrough_0") {stuffCount = 1, localizedPrice = "1.99$"};
            TEST_1 = new StuffData("test_1") { stuffCount = 1, localizedPrice = "1.99$" };
            TEST_2 = new StuffData("test_2") { stuffCount = 1, localizedPrice = "1.99$" };
        }
    }
}
