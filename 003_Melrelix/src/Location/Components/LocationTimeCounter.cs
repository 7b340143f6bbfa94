/*
 * Counts updates from the moment it is added and converts that count back to time through
 * Stage.framesToTime.
 */
using Melrelix.Location.Abstracts;
using ActionLib.Display;

namespace Melrelix.Location.Components
{
    public class LocationTimeCounter : LocController
    {
        private int _frame;

        public LocationTimeCounter()
        {
        }

        override protected void onInitialize()
        {
            base.onInitialize();
            isUpdatable = true;
        }

        override protected void onUpdate()
        {
            base.onUpdate();
            _frame++;
        }

        public int getTime()
        {
            // The int cast drops any fractional part.
            return (int)Stage.framesToTime(_frame);
        }
    }
}
