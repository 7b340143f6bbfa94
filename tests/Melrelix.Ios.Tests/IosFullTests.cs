/*
 * Checks the full iOS edition through its screens: the tutorial offer on the first tap on pack 1,
 * restoring purchases behind the parental gate, and the Game Center button. answerTutorialOffer
 * resets progress so the offer appears again on each call. levelPlayed waits for any active level
 * and reports which one it is. The Game Center test captures the button's state from inside the
 * connect event and counts log lines to check how many connects, shows and reports occurred.
 */
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.Services.GameCenter;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Location;
using Melrelix.Services;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Dialogs;
using Melrelix.UserInterface.LevelsPack;
using Melrelix.UserInterface.Screens;
using Xunit;

namespace Melrelix.Tests
{
    /// <summary>
    /// The full iOS edition: Game Center (J13), the first-tutorial offer (J19) and restoring purchases
    /// (J36).
    /// </summary>
    public class IosFullTests
    {
        private static AppData data
        {
            get { return AppHost.app.data; }
        }

        /// <summary>
        /// Fresh progress; the tutorial offer that the first tap on pack 1 brings, answered.
        /// </summary>
        private static void answerTutorialOffer(SpriteResource answer)
        {
            GameThread.invoke(() =>
            {
                // Resetting progress brings the offer back, which is why J19 can answer it twice.
                AppHost.app.userResetGame();
                data.packNum = 1;
                Navigation.gotoPackMap();
            });
            AppHost.screen<PackSelectScreen>();
            // This is the play button on the page of pack 1.
            AppHost.tap(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_play && ((PackPageRenderer)b.parent).packData.packNum == 1));
            AppHost.dialog<ConfirmationDialog>();
            // Once the offer is shown, the flag is cleared, so it is not offered again without a
            // reset.
            Assert.False(GameThread.invoke(() => data.showPlayTutorialMessage));
            Assert.NotNull(AppHost.find<TextField>(f => f.text == ParentalGate.message("playTutorialQuestion")));
            AppHost.tap(AppHost.find<MelrelixIconButton>(b => b.icon.resource == answer));
        }

        private static (int, int) levelPlayed()
        {
            // Any active location ends the wait; the caller compares the returned pack and level.
            AppHost.waitUntil(() => GameLocation.instance != null && GameLocation.instance.gameState == GameState.ACTIVE);
            return GameThread.invoke(() => (GameLocation.instance.packNum, GameLocation.instance.levelNum));
        }

        [Fact]
        public void J19_the_first_tap_on_pack_1_offers_the_tutorial_yes_plays_level_1_of_pack_0_and_no_level_1_of_pack_1()
        {
            // Answering yes plays level 1 of pack 0, and answering no plays level 1 of pack 1.
            answerTutorialOffer(CommonBundle.icon_ok);
            Assert.Equal((0, 1), levelPlayed());
            answerTutorialOffer(CommonBundle.icon_no);
            Assert.Equal((1, 1), levelPlayed());
        }

        [Fact]
        public void J36_restoring_with_nothing_bought_passes_the_gate_and_shows_the_empty_restore_notice()
        {
            GameThread.invoke(() => Navigation.gotoTutorialShop());
            AppHost.screen<MovieShopScreen>();
            AppHost.tap(AppHost.find<LoadingIconButton>(b => b.parent is RestorePurchasesPanel));
            ParentalGate.pass(AppHost.dialog<CaptureDialog>());

            TextField notice = null;
            // The test polls one frame at a time and fails after 300 frames without the notice.
            for (int frame = 0; notice == null; frame++)
            {
                Assert.True(frame < 300, "no notice");
                GameThread.waitFrames(1);
                notice = AppHost.find<TextField>(f => f.text == ParentalGate.message("inAppRestoreEmpty"));
            }
            Assert.False(GameThread.invoke(() => data.haveAllMovies));
            // After the empty restore, neither the restore button nor the buy button is still
            // loading.
            Assert.False(AppHost.find<LoadingIconButton>(b => b.parent is RestorePurchasesPanel).isLoading);
            Assert.False(AppHost.find<LoadingBuyButton>().isLoading);
        }

        [Fact]
        public void J13_the_Game_Center_button_connects_on_the_first_tap_then_shows_the_achievements()
        {
            GameThread.invoke(() => Navigation.gotoMainMenu());
            AppHost.screen<MainMenu>();
            AppHost.tap(AppHost.button(CommonBundle.icon_options));
            // The test waits 30 frames after opening options before looking up the award button.
            GameThread.waitFrames(30);
            LoadingIconButton button = (LoadingIconButton)AppHost.button(CommonBundle.icon_award);

            // The button as the connection comes, before the action's own handler runs.
            (bool, bool) whileConnecting = default;
            // The handler runs on the game thread and records the button's state when the
            // connection comes in. The tuple stays (false, false) if the event never fires.
            GameThread.invoke(() => GameCenterApi.connectEvent += () => whileConnecting = (button.enabled, button.isLoading));
            AppHost.tap(button);
            AppHost.waitUntil(() => GameCenterApi.isConnected);
            // During the connection, the button is disabled and shows loading.
            Assert.Equal((false, true), whileConnecting);
            Assert.Equal((true, false), GameThread.invoke(() => (button.enabled, button.isLoading)));
            Assert.Equal(1, count("FlurryApi: event " + AnalyticsService.GAME_CENTER));
            Assert.Equal(1, count("GameCenterApi: show achievements"));

            // A second tap shows the achievements again without reconnecting, so "connected" is
            // still logged once.
            AppHost.tap(button);
            Assert.Equal(2, count("GameCenterApi: show achievements"));
            Assert.Equal(1, count("GameCenterApi: connected"));

            GameThread.invoke(() => data.achievements.touchFacebook());
            Assert.Equal(1, count("game center: report achievement touchFacebook"));
        }

        private static int count(string line)
        {
            string log = GameThread.invoke(() => AppHost.app.getLog());
            // Splitting on the line leaves one more part than there are matches. "a X b X" split
            // on "X" gives 3 parts, so the count is 2; an empty log gives 0.
            return log.Split(line).Length - 1;
        }
    }
}
