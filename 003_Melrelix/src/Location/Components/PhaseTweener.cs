/*
 * Advances a phase angle by a fixed step each update so it makes one 2π turn per period, wraps it
 * back into range, and passes it to the optional callback.
 */
using System;
using ActionLib.Display;
using ActionLib.Engine.Core;

namespace Melrelix.Location.Components
{
    internal class PhaseTweener : Component
    {
        public float        phase;
        public int          period      = 1000;
        public Action<float> action;
        private float       _step;

        public PhaseTweener(float phase = 0, int period = 1000, Action<float> action = null)
        {
            this.phase      = phase;
            this.period     = period;
            this.action     = action;
        }

        public float relativePhase {
            // Phase as a fraction of a turn: setting 0.25 stores π/2.
            get { return phase / DOUBLE_PI; }
            set { phase = value * DOUBLE_PI; }
        }

        const float DOUBLE_PI = (float)(2 * System.Math.PI);

        override protected void onInitialize()
        {
            isUpdatable = true;
            // If timeToFrames(1000) were 60, the step would be about 0.105 radians.
            _step = (float)(2 * System.Math.PI / Stage.timeToFrames(period));
        }

        override protected void onUpdate()
        {
            phase += _step;

            // Wraps at most one turn per update, which is enough while the step stays under 2π.
            if (phase < 0)
            {
                phase += DOUBLE_PI;
            }
            else if (phase > DOUBLE_PI)
            {
                phase -= DOUBLE_PI;
            }

            if (action  != null)
            {
                action(phase);
            }
        }
    }
}
