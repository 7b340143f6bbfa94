using System;
using ActionLib.Common.Logging;
using ActionLib.Common.Utils;
using ActionLib.Display;

namespace ActionLib.Services.GameCenter
{
    /// <summary>
    /// Stand-in for Apple's Game Center, a host service these machines lack: connect() connects on
    /// the next frame, and the achievements screen, the host's own, is logged as requested.
    /// </summary>
    public static class GameCenterApi
    {
        private static readonly Logger _logger = new Logger("GameCenterApi");

        public static event Action connectEvent;

        public static bool isConnected { get; private set; }

        public static void connect()
        {
            Stage.addEvent(() =>
            {
                isConnected = true;
                _logger.info("connected");
                EventUtil.dispatch(connectEvent);
            });
        }

        public static void showAchievements()
        {
            _logger.info("show achievements");
        }
    }
}
