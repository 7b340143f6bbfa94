using ActionLib.Display;

namespace ActionLib.Engine.Core
{
    /// <summary>
    /// Polled timer on the Stage frame clock: tick is true on the read at which another interval
    /// has passed since the previous tick (the first read starts the clock), at most repeatCount
    /// times.
    /// </summary>
    public class TimerActivity
    {
        private readonly int _interval;
        private readonly int _repeatCount;
        private long _lastTick;
        private bool _isStarted;
        private int _count;

        public TimerActivity(int intervalMs, int repeatCount)
        {
            _interval = intervalMs;
            _repeatCount = repeatCount;
        }

        public bool tick
        {
            get
            {
                long now = Stage.tick;
                if (!_isStarted)
                {
                    _isStarted = true;
                    _lastTick = now;
                }
                if (_count >= _repeatCount || (now - _lastTick) * 1000.0 / Stage.frameRate < _interval)
                {
                    return false;
                }
                _lastTick = now;
                _count++;
                return true;
            }
        }
    }
}
