using System.Collections.Generic;
using System.Linq;
using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using ActionLib.Services.GameCenter;
using Melrelix.Location;

namespace Melrelix.Data
{
    /// <summary>
    /// Counts the player's deeds; an achievement is complete once its deed reaches the goal count.
    /// The counts are saved with the data. Completed achievements go to the game service when the
    /// edition has one.
    /// </summary>
    public class Achievements
    {
        private static readonly Logger _logger = Logger.create<Achievements>();

        /// <summary>
        /// Deed name and the count that completes its achievement.
        /// </summary>
        private static readonly Dictionary<string, int> GOALS = new Dictionary<string, int>
        {
            {"levelCompleted", 50}, {"collectFlash", 100}, {"gotLamp", 50}, {"useSaucepan", 10},
            {"reboundRed", 20}, {"reboundPurple", 20}, {"sticky", 30}, {"redJump", 100},
            {"purpleJump", 100}, {"pushTin", 10}, {"useTV", 1}, {"touchFacebook", 1}
        };

        internal readonly Dictionary<string, int> counts = GOALS.Keys.ToDictionary(name => name, name => 0);

        private static GameConfig gameConfig { get { return Application.instance.gameConfig; } }

        public void levelCompletedAction() { count("levelCompleted"); }
        public void collectFlash() { count("collectFlash"); }
        public void gotLamp(GameLocation loc) { count("gotLamp"); }
        public void useSaucepan() { count("useSaucepan"); }
        public void reboundRed() { count("reboundRed"); }
        public void reboundPurple() { count("reboundPurple"); }
        public void sticky() { count("sticky"); }
        public void redJump() { count("redJump"); }
        public void purpleJump() { count("purpleJump"); }
        public void pushTin() { count("pushTin"); }
        public void useTV() { count("useTV"); }
        public void touchFacebook() { count("touchFacebook"); }

        /// <summary>
        /// Sends every completed achievement to the game service once it is connected.
        /// </summary>
        public void updateDataWithGameCenter()
        {
            if (!gameConfig.gameCenterEnabled || !GameCenterApi.isConnected) return;

            foreach (var name in GOALS.Keys.Where(isCompleted))
            {
                report(name);
            }
        }

        public void completeRandomAchievement()
        {
            var open = GOALS.Keys.Where(name => !isCompleted(name)).ToList();
            if (open.Count == 0) return;

            var name = ListUtil.getRandomItem(open);
            counts[name] = GOALS[name] - 1;
            count(name);
        }

        private bool isCompleted(string name)
        {
            return counts[name] >= GOALS[name];
        }

        private void count(string name)
        {
            counts[name]++;
            if (counts[name] == GOALS[name])
            {
                _logger.infoFormat("achievement completed: {0}", name);
                if (gameConfig.gameCenterEnabled && GameCenterApi.isConnected)
                {
                    report(name);
                }
            }
        }

        private static void report(string name)
        {
            // The game service has no reporting call here; this logs what it would be sent.
            _logger.infoFormat("game center: report achievement {0}", name);
        }
    }
}
