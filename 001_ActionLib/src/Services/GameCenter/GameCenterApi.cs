using System;
using ActionLib.Common.Logging;

namespace ActionLib.Services.GameCenter
{
    /// <summary>
    /// Game Center exists only on Apple devices: here it never connects, so connectEvent is never
    /// raised.
    /// </summary>
    public static class GameCenterApi
    {
        private static readonly Logger _logger = new Logger("GameCenterApi");

        public static event Action connectEvent;

        public static bool isConnected
        {
            get { return false; }
        }

        public static void connect()
        {
            _logger.warn("Game Center is not available on this platform");
        }
    }
}
