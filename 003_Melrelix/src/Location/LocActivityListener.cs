using System;
using ActionLib.Common.Utils;

namespace Melrelix.Location
{
    /// <summary>
    /// Location-wide activity: every character's idle timer restarts when activityEvent fires.
    /// </summary>
    public class LocActivityListener
    {
        public event Action activityEvent;

        /// <summary>
        /// An action of the player counts only while the game is running.
        /// </summary>
        public void actionHappened()
        {
            if (GameLocation.instance.gameState == GameState.ACTIVE)
            {
                forceDispatchEvent();
            }
        }

        public void forceDispatchEvent()
        {
            EventUtil.dispatch(activityEvent);
        }
    }
}
