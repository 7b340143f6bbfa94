/*
 * Keeps a fixed, name-keyed registry of location tips, each tied to a pack and level with a movie
 * resource, a screen position and a saved show count. The static constructor creates every entry,
 * and each private constructor call registers itself in entries. Tips are looked up by name or by
 * level and pack. The snapshot, apply and reset methods read or rewrite all show counts together.
 */
namespace Melrelix.Location.Tips {
	using Melrelix.Abstracts;
	using AppContext = Melrelix.Abstracts.AppContext;
	using System.Collections.Generic;
	using System.Linq;
	using Melrelix.Data;
	using Melrelix.Bundles;
	using ActionLib.Engine.Resources;
	using Microsoft.Xna.Framework;
	using System;
	
	internal class LocationTips : AppContext {
		public const int MAX_SHOW_COUNT = 1;
		
		/// <summary>
		/// Initialized before the static constructor body runs, so registration works there. A
		/// repeated name would replace the earlier entry, and getEntry throws KeyNotFoundException
		/// for an unknown name.
		/// </summary>
		private static readonly Dictionary<string, LocationTips> entries = new Dictionary<string, LocationTips>();
		public static readonly Func<string, LocationTips> getEntry = delegate(string name){return entries[name];};
		public static readonly Func<LocationTips, string> getName = delegate(LocationTips entry){return entry.name;};
		
		public static readonly LocationTips TIP1;
		public static readonly LocationTips TIP2;
		public static readonly LocationTips TIP4;
		public static readonly LocationTips TIP5;
		public static readonly LocationTips TIP6;
		
		public static readonly LocationTips TIP7;
		public static readonly LocationTips TIP8;
		public static readonly LocationTips TIP9;
		public static readonly LocationTips TIP10;
		
		public string name;
		public MovieClipResource resource;
		public int level;
		public int pack;
		public Vector2 position;
		private int _showCount;
		
		private LocationTips(string name) {
			entries [this.name = name] = this;
		}
		
		/// <summary>
		/// Every assignment calls app.saveLater, so applySnapshot and resetPersistentData request
		/// one save per tip they touch.
		/// </summary>
		public int showCount {
			get {
				return _showCount;
			}
			set {
				_showCount = value;
				app.saveLater();
			}
		}
		
		/// <summary>
		/// Copies each tip's current count into a new dictionary keyed by the tip objects, so later
		/// showCount changes do not alter the snapshot.
		/// </summary>
		public static Dictionary<LocationTips, int> getSnapshot() {
			return entries.Select(tip => tip.Value).ToDictionary(tip => tip, tip => tip.showCount);
		}
		
		public static void applySnapshot(Dictionary<LocationTips, int> snapshot) {
			foreach(var pair in snapshot) {
				pair.Key.showCount = pair.Value;
			}
		}
		
		public static void resetPersistentData() {
			foreach(var pair in entries) {
				pair.Value.showCount = 0;
			}
		}
		
		/// <summary>
		/// Returns the first tip whose level and pack both match, or null. Each pack and level pair
		/// in the table is distinct, so at most one matches. For example, level 6 of pack 3 gives
		/// tip "10", while level 3 of pack 0 gives null.
		/// </summary>
		public static LocationTips getData(int levelNum, int packNum) {
			foreach(var pair in entries) {
				if(pair.Value.level == levelNum && pair.Value.pack == packNum) {
					return pair.Value;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Names do not follow level numbers: tip "5" is level 6 of pack 0, and no tip is named
		/// "3".
		/// </summary>
		static LocationTips() {
			LocationTips data;
			data = new LocationTips("1");
			data.resource = CommonBundle.loc_tip_1;
			data.pack = 0;
			data.level = 1;
			data.position = new Vector2(139,113);
			TIP1 = data;
			
			data = new LocationTips("2");
			data.resource = CommonBundle.loc_tip_2;
			data.pack = 0;
			data.level = 2;
			data.position = new Vector2(339,91);
			TIP2 = data;
			
			data = new LocationTips("4");
			data.resource = CommonBundle.loc_tip_4;
			data.pack = 0;
			data.level = 4;
			data.position = new Vector2(229,503);
			TIP4 = data;
			
			data = new LocationTips("5");
			data.resource = CommonBundle.loc_tip_5;
			data.pack = 0;
			data.level = 6;
			data.position = new Vector2(400,546);
			TIP5 = data;
			
			data = new LocationTips("6");
			data.resource = CommonBundle.loc_tip_6;
			data.pack = 1;
			data.level = 7;
			data.position = new Vector2(427,306);
			TIP6 = data;
			
			data = new LocationTips("7");
			data.resource = CommonBundle.loc_tip_7;
			data.pack = 2;
			data.level = 1;
			data.position = new Vector2(172,117);
			TIP7 = data;
			
			data = new LocationTips("8");
			data.resource = CommonBundle.loc_tip_8;
			data.pack = 3;
			data.level = 1;
			data.position = new Vector2(350,500);
			TIP8 = data;
			
			data = new LocationTips("9");
			data.resource = CommonBundle.loc_tip_9;
			data.pack = 3;
			data.level = 2;
			data.position = new Vector2(450,350);
			TIP9 = data;
			
			data = new LocationTips("10");
			data.resource = CommonBundle.loc_tip_10;
			data.pack = 3;
			data.level = 6;
			data.position = new Vector2(330,500);
			TIP10 = data;
		}
	}
}
