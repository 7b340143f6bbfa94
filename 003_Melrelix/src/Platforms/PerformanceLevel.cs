/*
 * Base for performance tiers: a subclass sets level to LOW, MEDIUM or HIGH, and isLevelEnought
 * reports whether that tier is at least the required one.
 */
using ActionLib.Platforms;

namespace Melrelix.Platforms
{
    public abstract class PerformanceLevel
    {
        public const int LOW = 0;
        public const int MEDIUM = 1;
        public const int HIGH = 2;

        public int level { get; protected set; }

        public PerformanceLevel(AppPlatform platform)
        {

        }

        public bool isLevelEnought(int currentLevel)
        {
            return level >= currentLevel;
        }

    }
}
