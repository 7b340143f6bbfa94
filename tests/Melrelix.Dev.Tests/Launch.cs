using System.Runtime.CompilerServices;
using Melrelix.Data;

namespace Melrelix.Tests
{
    internal static class Launch
    {
        [ModuleInitializer]
        internal static void initialize()
        {
            ConfigActivity.buildConfig = BuildConfig.CFG_DEV;
            ConfigActivity.gameConfig = GameConfig.PLAY_MARKET;
            // Cheats come with debug builds or a config that enables them.
            GameConfig.PLAY_MARKET.cheatsEnabled = true;
            AppHost.use(typeof(ConfigActivity));
        }
    }
}
