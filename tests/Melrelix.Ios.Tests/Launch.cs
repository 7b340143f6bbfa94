/*
 * Before any test code runs, sets the App Store build with the full iOS game config and hands the
 * activity type to AppHost.
 */
using System.Runtime.CompilerServices;
using Melrelix.Data;

namespace Melrelix.Tests
{
    internal static class Launch
    {
        [ModuleInitializer]
        internal static void initialize()
        {
            ConfigActivity.buildConfig = BuildConfig.CFG_APP_STORE;
            ConfigActivity.gameConfig = GameConfig.IOS_FULL;
            AppHost.use(typeof(ConfigActivity));
        }
    }
}
