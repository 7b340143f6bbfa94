/*
 * Wanders the cockroach along the floor: it walks at speed 1 to a random x between MIN_X and
 * MAX_X, then waits a random number of frames before heading for the next spot.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;

namespace Melrelix.Location.Elements.DecorElemets.Cockroach
{
    /// <summary>
    /// Crawls slowly to a random spot, rests 1 to 4 seconds, and goes on.
    /// </summary>
    public class CockroachCrawlState : CockroachState
    {
        private const double SPEED = 1;

        private int _restTime;
        private double _targetX;

        protected override void onInitialize()
        {
            base.onInitialize();
            _restTime = 0;
            _targetX = RandomUtil.randomInt(MIN_X, MAX_X);
        }

        protected override void onUpdate()
        {
            if (_restTime > 0)
            {
                _restTime--;
                return;
            }

            if (moveTo(_targetX, SPEED))
            {
                // The rest of 1000 to 4000 ms is turned into frames; the next target is chosen now
                // but walked to only after the wait.
                _restTime = Stage.timeToFrames(RandomUtil.randomInt(1000, 4000));
                _targetX = RandomUtil.randomInt(MIN_X, MAX_X);
            }
        }
    }
}
