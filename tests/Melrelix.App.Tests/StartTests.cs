using Melrelix.UserInterface.Screens;
using Xunit;

namespace Melrelix.Tests
{
    public class StartTests
    {
        [Fact]
        public void App_starts_from_its_launcher_to_the_main_menu_with_the_Android_config()
        {
            AppHost.screen<MainMenu>();
            Assert.Same(Melrelix.Data.GameConfig.PLAY_MARKET, GameThread.invoke(() => AppHost.app.gameConfig));
        }
    }
}
