/*
 * Keeps the level-pack catalogue and its progress. PackList holds a live pack list and a separate
 * default list. It adjusts unlock state and prices per build through setDefaultPackSetting and
 * initialize, and it supplies score totals as extension methods. PackDataTO and LevelDataTO copy
 * the progress fields of a pack and its levels into plain objects and write them back with apply.
 * Lookups by pack or level number use List.Find and return null when nothing matches.
 */
using System.Collections.Generic;
using ActionLib.Engine.Resources;
using Melrelix.Bundles;
using Melrelix.Data.Localization;

namespace Melrelix.Data
{
	public class PackData
	{
		/// <summary>
		/// Read through Application on every access, so pack titles follow the current language.
		/// </summary>
		static LocalizedMessages messages { get { return Application.instance.data.messages; } }

        public string name;
        public int levelsCount;
        public int wingsCost;
        /// <summary>
        /// The key is the pack name plus Name, so pack1 gives pack1Name.
        /// </summary>
        public string title { get { return messages.getMessage(name + "Name"); } }
        public SpriteResource screen;
        public SpriteResource paperIcon;
        public bool comingSoon;
        public bool available;
        public string infoMessageId;
        public bool showUnlockMessage;
        public bool graphicsInSelectScreenLocked;

        public int packNum;
        public bool isUnlocked;
        public int movieWatchCount;
        /// <summary>
        /// Not filled by getDefaultPackList. It must be set before getLevelData, the totals or any
        /// unlock step use it.
        /// </summary>
        public List<LevelData> levelsData;
		
		
		#region methods
		
		public LevelData getLevelData(int levelNum)
        {
            // Returns null for a level number that has no entry. Level numbers start at 1 in the
            // unlock loops below.
            return levelsData.Find(e => e.levelNum == levelNum);
		}
		
		#endregion methods
	}
	
	
	internal class PackDataTO
	{
		public int packNum;
		public bool isUnlocked;
		public int movieWatchCount;
		public List<LevelDataTO> levels;
		
		
		public PackDataTO()
		{
		}
		
		/// <summary>
		/// packData.levelsData must be non-null. Each level becomes its own LevelDataTO, in list
		/// order.
		/// </summary>
		public PackDataTO(PackData packData)
		{
			this.packNum = packData.packNum;
			this.isUnlocked = packData.isUnlocked;
			this.movieWatchCount = packData.movieWatchCount;
			
			this.levels = new List<LevelDataTO>();
			
			foreach(var levelData in packData.levelsData)
				this.levels.Add(new LevelDataTO(levelData));
		}
		
		/// <summary>
		/// Only levels held in this object are written back. Each saved levelNum must match a level
		/// in packData, because getLevelData returns null for a missing one and LevelDataTO.apply
		/// then writes into that null.
		/// </summary>
		public void apply(PackData packData)
		{
			packData.packNum = this.packNum;
			packData.isUnlocked = this.isUnlocked;
			packData.movieWatchCount  = this.movieWatchCount;
			
			foreach(var to in this.levels)
			{
				var ld = packData.getLevelData(to.levelNum);
				to.apply(ld);
			}
		}
	}
	
	
	internal class LevelDataTO
	{
		public int flashesCollected;
		public int time;
		
		public int levelNum;
		public int movieWatchCount;
		public int totalJumps;
		
		public bool completed;
		public bool locked;
		public bool superBonusCollected;
		
		
		public LevelDataTO()
		{
		}
		
		/// <summary>
		/// Copies only the progress fields; other LevelData fields such as tutorialIsFree are left
		/// out.
		/// </summary>
		public LevelDataTO(LevelData levelData)
		{
			flashesCollected = levelData.flashesCollected;
			time = levelData.time;
			
			levelNum = levelData.levelNum;
			movieWatchCount = levelData.movieWatchCount;
			totalJumps = levelData.totalJumps;
			
			completed = levelData.completed;
			locked = levelData.locked;
			superBonusCollected = levelData.superBonusCollected;
		}
		
		public void apply(LevelData levelData)
		{
			levelData.flashesCollected = flashesCollected;
			levelData.time = time;
			
			levelData.levelNum = levelNum;
			levelData.movieWatchCount = movieWatchCount;
			levelData.totalJumps = totalJumps;
			
			levelData.completed = completed;
			levelData.locked = locked;
			levelData.superBonusCollected = superBonusCollected;
		}
	}
	
	
	internal static class PackList
	{		
		/// <summary>
		/// Each list comes from its own getDefaultPackList call, so the two lists share no PackData
		/// objects and changes to packList leave the defaults as they were.
		/// </summary>
		public static List<PackData> packList = getDefaultPackList();
		public static List<PackData> defaultPackList = getDefaultPackList();
		
		public static AppData appData { get { return Application.instance.data; } }
		public static Application app { get { return Application.instance; } }
		
		public static void initialize()
		{
			foreach(var def_pk in defaultPackList)
			{
				// Matches each default pack to the live pack with the same packNum. A default
				// marked unlocked unlocks the live pack and its level 1.
				var pk = getPackByNum(def_pk.packNum);
				if(def_pk.isUnlocked)
				{
					pk.isUnlocked = true;
					pk.getLevelData(1).locked = false;
				}
				
				var ver = DataUtil.getVersionNum(Application.APP_VERSION);
				// The coming-soon flag is cleared only when the stored installed version is at
				// least the current one and the default pack is not coming soon.
				if(appData.lastInstalledVersion >= ver && !def_pk.comingSoon)
				{
					pk.comingSoon = false;
				}
			}
			
			// Runs after all unlock changes, so the select-screen flag matches the final
			// isUnlocked.
			foreach(var pk in packList)
			{
				pk.graphicsInSelectScreenLocked = !pk.isUnlocked;
			}
		}

		
		public static void setDefaultPackSetting()
		{
            // Any name other than these three leaves the packs unchanged, apart from the flag
            // refresh below.
            switch (app.gameConfig.name)
            {
                // Android: pack0 is hidden, pack1 is open with levels 1 to 6, packs 2 and 3 are
                // locked at 12 and 32 wings, and pack4 is locked with a cost of 1000000 and the
                // comingSoon message.
                case "android":
                    var pack0 = getPackByNum(0);
                    pack0.available = false;

                    var pack1 = getPackByNum(1);
                    pack1.isUnlocked = true;
                    unlockLevelsInPack(pack1, 6);

                    var pack2 = getPackByNum(2);
                    pack2.isUnlocked = false;
                    pack2.wingsCost = 12;

                    var pack3 = getPackByNum(3);
                    pack3.isUnlocked = false;
                    pack3.wingsCost = 32;

                    var pack4 = getPackByNum(4);

                    pack4.isUnlocked = false;
                    pack4.infoMessageId = "comingSoon";
                    pack4.wingsCost = 1000000;

                    // Runs for i = 1 to 6, the same levels unlocked above, and marks them
                    // tutorial-free.
                    for (var i = 1; i < 7; i++)
                    {
                        var lvl = getLevelDataByNum(1, i);
                        lvl.tutorialIsFree = true;
                    }
                    break;
                // Free iOS build: pack0 is fully open and tutorial-free, and packs 1 to 3 are
                // unlocked with their level locks untouched, so pack3 keeps its default cost of
                // 36.
                case "ios_free":
                    var pack0_free = getPackByNum(0);

                    pack0_free.isUnlocked = true;
                    unlockLevelsInPack(pack0_free, pack0_free.levelsCount);
                    foreach (var ld in pack0_free.levelsData)
                    {
                        ld.tutorialIsFree = true;
                    }

                    var pack1_free = getPackByNum(1);
                    pack1_free.isUnlocked = true;

                    var pack2_free = getPackByNum(2);
                    pack2_free.isUnlocked = true;

                    var pack3_free = getPackByNum(3);
                    pack3_free.isUnlocked = true;

                    var pack4_free = getPackByNum(4);
                    pack4_free.infoMessageId = "comingSoon";
                    pack4_free.isUnlocked = false;
                    break;
                // The full iOS build matches Android except that pack0 stays available and fully
                // open, pack2 costs 16, pack4 costs 100000000, and pack1 levels get no
                // tutorial-free mark.
                case "ios_full":
                    var pack0_ios = getPackByNum(0);

                    pack0_ios.isUnlocked = true;
                    unlockLevelsInPack(pack0_ios, pack0_ios.levelsCount);
                    foreach (var ld in pack0_ios.levelsData)
                    {
                        ld.tutorialIsFree = true;
                    }

                    var pack1_ios = getPackByNum(1);
                    pack1_ios.isUnlocked = true;
                    unlockLevelsInPack(pack1_ios, 6);


                    var pack2_ios = getPackByNum(2);
                    pack2_ios.isUnlocked = false;
                    pack2_ios.wingsCost = 16;

                    var pack3_ios = getPackByNum(3);
                    pack3_ios.isUnlocked = false;
                    pack3_ios.wingsCost = 32;

                    var pack4_ios = getPackByNum(4);

                    pack4_ios.isUnlocked = false;
                    pack4_ios.infoMessageId = "comingSoon";
                    pack4_ios.wingsCost = 100000000;

                    break;
            }

            foreach (var pk in packList)
			{
				pk.graphicsInSelectScreenLocked = !pk.isUnlocked;
			}
		}

		public static PackData getPackByNum(int packNum)
		{
            // Returns null when no pack has that number.
            var res = packList.Find(e => e.packNum == packNum);
            return res;
		}
		
		public static PackData getDefaultPackByNum(int packNum)
		{
            return defaultPackList.Find(e => e.packNum == packNum);
		}
		
		public static LevelData getLevelDataByNum(int packNum, int levelNum)
		{
			// Assumes the pack exists; a missing pack number throws NullReferenceException on the
			// next line.
			var pack = getPackByNum(packNum);
			return pack.getLevelData(levelNum);
		}
		
		static void unlockLevelsInPack(PackData packData, int levelsCount)
		{
			// Opens levels 1 through levelsCount inclusive, so a count of 6 opens levels 1 to 6.
			for(int i = 1;  i <= levelsCount; i++)
			{
				packData.getLevelData(i).locked = false;
			}
		}
		
		static List<PackData> getDefaultPackList()
		{
			// Builds new objects on every call. levelsData is not set here, and isUnlocked,
			// wingsCost (except pack3's 36) and comingSoon (except pack4's) keep their defaults.
			return new List<PackData>()
			{
				new PackData()
				{
					name = "pack0",
					levelsCount = 6,
					packNum = 0,
					screen = PackScreenBundle.pack0_screen,
					available = true,
					
				},
				new PackData()
				{
					name = "pack1",
					levelsCount = 24,
					packNum = 1,
					screen = PackScreenBundle.pack1_screen,
					available = true,
				},
				new PackData()
				{
					name = "pack2",
					levelsCount = 24,
					packNum = 2,
					screen = PackScreenBundle.pack2_screen,
					paperIcon = PackIconsBundle.icon_pack_kitchen,
					available = true,
				},
				new PackData()
				{
					name = "pack3",
					levelsCount = 24,
					packNum = 3,
					wingsCost = 36,
					screen = PackScreenBundle.pack3_screen,
					paperIcon = PackIconsBundle.icon_pack_playroom,
					available = true,
				},
				new PackData()
				{
					name = "pack4",
					levelsCount = 24,
					packNum = 4,
					screen = PackScreenBundle.pack4_screen,
					paperIcon = PackIconsBundle.icon_pack_bank,
					comingSoon = true,
					available = true,
				}
			};
		}
		
		#region Data algorithms

        /// <summary>
        /// These are extension methods on PackData and LevelData, which is allowed because PackList
        /// is a static class.
        /// </summary>
        public static int totalCompletedLevels(this PackData packageData)
        {
            var res = 0;
            foreach (var ld in packageData.levelsData)
            {
                res += (ld.completed) ? 1 : 0;
            }
            return res;
        }

        public static int totalFlashes(this PackData packageData)
        {
            var res = 0;
            foreach (var ld in packageData.levelsData)
            {
                res += ld.flashesCollected;
            }
            return res;
        }

        /// <summary>
        /// Counts the levels whose super bonus was collected, one per level.
        /// </summary>
        public static int totalWings(this PackData packageData)
        {
            var res = 0;
            foreach (var ld in packageData.levelsData)
            {
                res += (ld.superBonusCollected) ? 1 : 0;
            }
            return res;
        }

        public static int totalScore(this PackData packageData)
        {
            var res = 0;
            foreach (var ld in packageData.levelsData)
            {
                res += ld.totalScore();
            }

            return res;
        }

        public static int totalTime(this PackData packageData)
        {
            var res = 0;
            foreach (var ld in packageData.levelsData)
            {
                res += ld.time;
            }

            return res;
        }

        /// <summary>
        /// 100 minus the level time, never below 0: time 40 gives 60, and time 120 gives 0.
        /// </summary>
        public static int timeBonus(this LevelData levelData)
        {
            var res = 100 - levelData.time;
            return (res <= 0) ? 0 : res;
        }

        public static int starsBonus(this LevelData levelData)
        {
            return levelData.flashesCollected * 50;
        }

        /// <summary>
        /// Time bonus plus 50 per flash plus 100 for the super bonus: time 40, 3 flashes and the
        /// super bonus give 60 + 150 + 100 = 310.
        /// </summary>
        public static int totalScore(this LevelData levelData)
        {
            return levelData.timeBonus() + levelData.starsBonus() + ((levelData.superBonusCollected) ? 100 : 0);
        }

        /// <summary>
        /// On Android, pack 1 levels 1 to 6 map to pack 0, so (1, 4) gives 0 and (1, 7) gives 1. On
        /// other systems the pack number is returned unchanged.
        /// </summary>
        public static int patchVersionPackNum(int packNum, int levelNum)
        {
            if (Application.instance.gameConfig.os == PlatformOS.ANDROID && packNum == 1 && levelNum <= 6)
                return 0;

            return packNum;
        }

		#endregion Data algorithms
	}
}
