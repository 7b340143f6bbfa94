namespace Melrelix.Data
{
    /// <summary>
    /// Progress of one level. The fields LevelDataTO copies are saved; maxJumps, tutorialIsFree and
    /// superBonusWasCollectedFirstTime live for the session only.
    /// </summary>
    public class LevelData
    {
        public int levelNum;
        public int flashesCollected;
        /// <summary>
        /// Run time in seconds; timeBonus is 100 minus it, never below 0.
        /// </summary>
        public int time;
        public int totalJumps;
        public int movieWatchCount;

        public bool completed;
        /// <summary>
        /// A level starts locked; only unlocking code opens it.
        /// </summary>
        public bool locked = true;
        /// <summary>
        /// The level's wing: jumps within maxJumps and all three flashes in one run.
        /// </summary>
        public bool superBonusCollected;

        public int maxJumps;
        public bool tutorialIsFree;
        public bool superBonusWasCollectedFirstTime;
    }
}
