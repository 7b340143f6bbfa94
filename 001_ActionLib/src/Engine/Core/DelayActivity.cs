using ActionLib.Display;

namespace ActionLib.Engine.Core
{
    /// <summary>
    /// Polled delay on the Stage frame clock. The clock starts at the first read of complete;
    /// once complete it stays so.
    /// </summary>
    public class DelayActivity
    {
        private readonly double _delay;
        private long _startTick;
        private bool _isStarted;
        private bool _complete;

        public DelayActivity(double delayMs)
        {
            _delay = delayMs;
        }

        public bool complete
        {
            get
            {
                if (!_isStarted)
                {
                    _isStarted = true;
                    _startTick = Stage.tick;
                }
                if (!_complete)
                {
                    _complete = (Stage.tick - _startTick) * 1000.0 / Stage.frameRate >= _delay;
                }
                return _complete;
            }
        }
    }
}
