/*
 * Checks the free iOS edition's path to the full version: the menu banner and a locked level each
 * lead to the parental gate, and only a pass reaches the full version. Each visit writes a "Goto
 * full version" log line. The tests count those lines before and after each step instead of
 * reading any store state. openGateFromMenu returns to the main menu and opens the gate from the
 * banner, giving a fresh dialog for each attempt.
 */
using System.Linq;
using ActionLib.Display;
using ActionLib.UserInterface;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Dialogs;
using Melrelix.UserInterface.LevelsPack;
using Melrelix.UserInterface.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Melrelix.Tests
{
    /// <summary>
    /// The free iOS edition: buying the full version (J14) behind the parental gate (J38).
    /// </summary>
    public class FullVersionTests
    {
        /// <summary>
        /// The lines of the app log that report a visit to the full version.
        /// </summary>
        private static string[] fullVersionVisits()
        {
            // This returns every log line since start-up that contains the marker, in log order.
            return GameThread.invoke(() => AppHost.app.getLog().Split('\n').Where(line => line.Contains("Goto full version")).ToArray());
        }

        /// <summary>
        /// The main menu with the gate opened from its full-version banner.
        /// </summary>
        private static CaptureDialog openGateFromMenu()
        {
            GameThread.invoke(() => Navigation.gotoMainMenu());
            AppHost.screen<MainMenu>();
            // The basket icon inside BuyFullVersionPanel is the banner's button, not the one in
            // the level dialog.
            AppHost.tap(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_basket && b.parent is BuyFullVersionPanel));
            return AppHost.dialog<CaptureDialog>();
        }

        [Fact]
        public void J14_the_menu_banner_and_a_locked_level_lead_through_the_gate_to_the_full_version()
        {
            int visits = fullVersionVisits().Length;
            ParentalGate.pass(openGateFromMenu());
            // Exactly one new visit line must follow, and it must name the main menu.
            Assert.Contains("MainMenu", fullVersionVisits().Skip(visits).Single());

            GameThread.invoke(() =>
            {
                // Resetting progress makes level 5 of pack 1 locked again.
                AppHost.app.userResetGame();
                Navigation.gotoLevelMap(1);
            });
            AppHost.screen<LevelSelectScreen>();
            AppHost.tap(AppHost.find<LevelButton>(b => b.levelNum == 5 && b.levelData.locked));
            AppHost.dialog<BuyFullVersionDialog>();
            AppHost.tap(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_basket && b.parent is BuyFullVersionPanelPacket));
            ParentalGate.pass(AppHost.dialog<CaptureDialog>());
            // The first new line is skipped because the banner visit added it.
            Assert.Contains("LevelSelectScreen", fullVersionVisits().Skip(visits + 1).Single());
            GameThread.waitFrames(60);
            // After 60 frames, no dialog remains on top: the active window is the screen itself.
            Assert.Same(GameThread.invoke(() => UI.currentScreen), GameThread.invoke(() => UI.activeWindow));
        }

        [Fact]
        public void J38_the_gate_fails_on_another_figure_or_an_early_release_and_passes_after_2_s_on_the_named_one()
        {
            int visits = fullVersionVisits().Length;
            CaptureDialog dialog = openGateFromMenu();
            // Tapping a figure other than the named one closes the gate.
            AppHost.tap(ParentalGate.figure(dialog, false));
            AppHost.waitUntil(() => !dialog.isOnStage);

            dialog = openGateFromMenu();
            Vector2 named = ParentalGate.figure(dialog, true);
            AppHost.touch(TouchLocationState.Pressed, named);
            // The finger is held for half of SUCCESS_TIME, converted to frames, so the gate is
            // still open.
            GameThread.waitFrames(GameThread.invoke(() => Stage.timeToFrames(CaptureDialog.SUCCESS_TIME)) / 2);
            Assert.Same(dialog, GameThread.invoke(() => UI.activeWindow));
            // Releasing before the time is up closes the gate without a visit.
            AppHost.touch(TouchLocationState.Released, named);
            AppHost.waitUntil(() => !dialog.isOnStage);
            Assert.Equal(visits, fullVersionVisits().Length);

            // A full hold on the named figure adds exactly one visit.
            ParentalGate.pass(openGateFromMenu());
            Assert.Equal(visits + 1, fullVersionVisits().Length);
        }
    }
}
