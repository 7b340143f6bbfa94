using ActionLib.Platforms.Android;
using ActionLib.Services.AppPurchases.Android.PlayMarket;
using Android.OS;
using Melrelix.Data;

namespace Melrelix.Tests
{
    /// <summary>
    /// Starts the app like MainActivity, with the build and game config of another edition or
    /// build, for the jobs that belong to it.
    /// </summary>
    public class ConfigActivity : AndroidActivityBase
    {
        public static BuildConfig buildConfig;
        public static GameConfig gameConfig;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Microsoft.Xna.Framework.Game.Activity = this;
            gameConfig.purchasesApi = new AppPurchasesApiAndroid();
            Application.createInstance(buildConfig, gameConfig);
        }
    }
}
