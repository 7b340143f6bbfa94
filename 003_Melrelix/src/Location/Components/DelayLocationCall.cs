/*
 * Calls a supplied Action once, on the first update after its delay activity completes, then
 * removes itself from the location.
 */
using System;
using Melrelix.Location.Abstracts;
using ActionLib.Engine.Core;

namespace Melrelix.Location.Components
{
    class DelayLocationCall : LocController
    {
        private readonly Action _action;

        private readonly int _delay;

        private DelayActivity _delayActivity;

        public DelayLocationCall(Action action, int delay)
        {
            _action = action;
            _delay = delay;

            _delayActivity = new DelayActivity(_delay);
        }

        override protected void onInitialize()
        {
            isUpdatable = true;
        }

        override protected void onUpdate()
        {
            if (_delayActivity.complete)
            {
                // The action runs before removeSelf; if it throws, removal is never reached.
                _action();
                removeSelf();
            }
        }
    }
}
