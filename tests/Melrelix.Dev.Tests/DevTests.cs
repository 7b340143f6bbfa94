/*
 * Drives the developer build of the game through its own input and screens, and checks what the
 * cheats and dev start-up do. Keys, taps and flings go through AppHost, while reads and navigation
 * run on the game thread through GameThread.invoke. All tests share one running app, so each one
 * first navigates to the screen it needs and leaves the cheats panel in a known state. The
 * assembly-wide orderer runs the methods by name, which puts J02 first, while the start-up state
 * is still intact, and J45 last, because it quits the app.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.Projects.Debug;
using ActionLib.UserInterface;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Location;
using Melrelix.Location.Input;
using Melrelix.UserInterface.Debug;
using Melrelix.UserInterface.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCaseOrderer("Melrelix.Tests.ByNameOrderer", "Melrelix.Dev.Tests")]

namespace Melrelix.Tests
{
    /// <summary>
    /// Runs the tests of the process by method name: the dev start-up is checked first and the
    /// quit, which ends the game of the process, last.
    /// </summary>
    public class ByNameOrderer : ITestCaseOrderer
    {
        /// <summary>
        /// Ordinal order on the method name follows the two-digit number after "J", since every
        /// name here starts with "J": "J02_…" sorts before "J41_…" because '0' &lt; '4'.
        /// </summary>
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(test => test.TestMethod.Method.Name, StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// The developer build (J02, J41-J45): dev start-up, tutorial recording, the cheats and what
    /// they open.
    /// </summary>
    public class DevTests
    {
        private static AppData data
        {
            get { return AppHost.app.data; }
        }

        /// <summary>
        /// This can be null when no level is loaded, which is why waitForLevel checks for null
        /// first.
        /// </summary>
        private static GameLocation loc
        {
            get { return GameLocation.instance; }
        }

        /// <summary>
        /// Shows or hides the cheats panel, known by its first button, with its F12 hot key.
        /// </summary>
        private static void showCheats(bool show)
        {
            // The panel counts as shown when any DebugButton labelled "build: …" can be found;
            // find gives null when none is on screen.
            Func<bool> shown = () => AppHost.find<DebugButton>(b => b.label.text.StartsWith("build: ")) != null;
            // F12 toggles the panel, so it is pressed only when the state differs. Pressing it
            // every time would close a panel that is already open.
            if (shown() != show)
            {
                AppHost.key(Keys.F12);
            }
            Assert.Equal(show, shown());
        }

        /// <summary>
        /// Taps the cheat button with that caption.
        /// </summary>
        private static void cheat(string caption)
        {
            // Cheat buttons can only be found while the panel is shown. The panel is left open
            // after the tap, so tests that need it hidden close it themselves.
            showCheats(true);
            AppHost.tap(AppHost.find<DebugButton>(b => b.label.text == caption));
        }

        /// <summary>
        /// Waits until a location other than the given one plays that level in that mode with the
        /// player in control, and returns it.
        /// </summary>
        private static GameLocation waitForLevel(int packNum, int levelNum, LocationBehaviour behaviour, GameLocation before = null)
        {
            // The location must differ from before, so a restart or skip is seen as a new
            // instance. In J43, after R the old location still plays pack 1 level 9 in GAME_PLAY,
            // and without before the wait would end at once. An enabled LocationScreen as the
            // active window means input reaches the level.
            AppHost.waitUntil(() => loc != null && loc != before && loc.packNum == packNum && loc.levelNum == levelNum && loc.behaviour == behaviour
                && loc.gameState == GameState.ACTIVE && UI.activeWindow is LocationScreen && UI.activeWindow.enabled);
            // Read on the game thread so the instance returned is the one the game holds at that
            // frame.
            return GameThread.invoke(() => loc);
        }

        /// <summary>
        /// The objects of that type in the tree, shown or not.
        /// </summary>
        private static List<T> all<T>(DisplayObject o) where T : DisplayObject
        {
            // This is a depth-first walk that includes the root itself when it is a T and ignores
            // visibility. A container holding two PackPanels yields both, in child order.
            List<T> found = o is T t ? new List<T> { t } : new List<T>();
            DisplayContainer container = o as DisplayContainer;
            for (int i = 0; container != null && i < container.numChildren; i++)
            {
                found.AddRange(all<T>(container.getChildAt(i)));
            }
            return found;
        }

        [Fact]
        public void J02_dev_startup_skips_the_preloader_mutes_music_and_opens_the_menu_after_level_7_of_pack_0()
        {
            // Once the main menu is reached, the dev start-up state is read on the game thread: no
            // preloader, music muted, progress at pack 0 level 7, and fixed results in
            // tempLevelData.
            AppHost.screen<MainMenu>();
            GameThread.invoke(() =>
            {
                Assert.False(StartupCommand.showPreloaderScreen);
                Assert.True(AppHost.app.music.muted);
                Assert.Equal((0, 7), (data.packNum, data.levelNum));
                LevelData results = data.tempLevelData;
                Assert.Equal((3, 1, 3, 1, true), (results.flashesCollected, results.totalJumps, results.maxJumps, results.time, results.superBonusCollected));
            });
        }

        [Fact]
        public void J41_a_recorded_win_saves_the_walkthrough_and_replays_the_level()
        {
            showCheats(false);
            GameThread.invoke(() => Navigation.recTutorial(1, 9));
            GameLocation recording = waitForLevel(1, 9, LocationBehaviour.TUTORIAL_WRITE);
            // The recording mode shows up as CircleShape objects somewhere in the screen tree.
            Assert.NotEmpty(GameThread.invoke(() => all<Melrelix.Display.CircleShape>(UI.currentScreen)));

            // This one fling is the whole recorded play. A win replays the level as a new
            // GAME_PLAY location, distinct from the recording one.
            AppHost.fling(-60, 120);
            waitForLevel(1, 9, LocationBehaviour.GAME_PLAY, recording);
            // The saved walkthrough's path is resolved so the file can be deleted afterwards.
            string path = GameThread.invoke(() => ResourceManager.getFullPath("walkthrough/package01/level9.xml"));
            // The finally block deletes the file even when an assert fails, so a later run does
            // not read a stale walkthrough.
            try
            {
                GameThread.invoke(() =>
                {
                    List<LocInputState> recorded = ((LocInputRecorder)recording.inputWrapper).history;
                    List<LocInputState> saved = data.walkthroughRepo.readWalkthrough(1, 9).data;
                    Assert.Equal(25, recorded.Count);
                    // The saved file must hold the same frames and touch positions as the
                    // recorder, in the same order.
                    Assert.Equal(recorded.Select(s => (s.frame, s.touchPosition)), saved.Select(s => (s.frame, s.touchPosition)));
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void J42_the_level_map_debug_cheat_lists_every_pack_and_its_buttons_play_the_level()
        {
            // A previous test may have left a level playing, so the test returns to the main menu
            // first.
            GameThread.invoke(() => Navigation.gotoMainMenu());
            AppHost.screen<MainMenu>();
            cheat("=> level map debug");
            AppHost.screen<LevelMapDebugScreen>();
            showCheats(false);
            // The debug map has one PackPanel per pack in PackList.
            GameThread.invoke(() => Assert.Equal(PackList.packList.Count, all<PackPanel>(UI.currentScreen).Count));

            // The button labelled "5" whose sibling at index 1 starts with "Pack: 1 " is level 5
            // of pack 1. The trailing space keeps "Pack: 12 …" from matching.
            AppHost.tap(AppHost.find<DebugButton>(b => b.label.text == "5" && ((TextField)b.parent.getChildAt(1)).text.StartsWith("Pack: 1 ")));
            waitForLevel(1, 5, LocationBehaviour.GAME_PLAY);
        }

        [Fact]
        public void J43_F12_toggles_the_cheats_whose_keys_and_buttons_add_wings_unlock_levels_restart_skip_and_complete_levels()
        {
            GameThread.invoke(() => Navigation.gotoLevelMap(2));
            AppHost.screen<LevelSelectScreen>();
            showCheats(false);
            // Hiding and then showing the panel checks F12 in both directions.
            showCheats(true);

            int wings = GameThread.invoke(() => data.userWings);
            // The W key adds exactly 10 wings.
            AppHost.key(Keys.W);
            Assert.Equal(wings + 10, GameThread.invoke(() => data.userWings));

            cheat("unlock levels");
            // The unlock may land after the tap returns, so the test polls until no level of pack
            // 2 is locked.
            AppHost.waitUntil(() => PackList.getPackByNum(2).levelsData.All(level => !level.locked));

            GameThread.invoke(() => Navigation.playLevel(1, 9, Navigation.Transitions.NONE));
            GameLocation played = waitForLevel(1, 9, LocationBehaviour.GAME_PLAY);
            // R restarts the level, so the next wait needs a new location of the same level.
            AppHost.key(Keys.R);
            played = waitForLevel(1, 9, LocationBehaviour.GAME_PLAY, played);
            // N skips to level 10 of the same pack.
            AppHost.key(Keys.N);
            waitForLevel(1, 10, LocationBehaviour.GAME_PLAY, played);
            // The trailing space is part of the caption, which is matched exactly.
            cheat("complete level ");
            AppHost.screen<LevelCompleteScreen>();
            Assert.True(GameThread.invoke(() => PackList.getLevelDataByNum(1, 10).completed));
            showCheats(false);
        }

        [Fact]
        public void J44_the_show_log_cheat_lists_the_app_log_and_pauses_the_level_until_closed()
        {
            GameThread.invoke(() => Navigation.playLevel(1, 9, Navigation.Transitions.NONE));
            GameLocation played = waitForLevel(1, 9, LocationBehaviour.GAME_PLAY);
            cheat("debug: show log");
            LogDialog dialog = AppHost.dialog<LogDialog>();
            showCheats(false);
            GameThread.invoke(() =>
            {
                // While the log dialog is open, the level is paused.
                Assert.Equal(GameState.INACTIVE, played.gameState);
                // The first log line containing "creating application" must appear as the text of
                // one of the dialog's labels.
                Assert.Contains(AppHost.app.getLog().Split('\n').First(line => line.Contains("creating application")), all<TextLabel>(dialog).Select(label => label.text));
            });

            // Tapping the "no" icon closes the dialog, and the level becomes active again.
            AppHost.tap(AppHost.find<Melrelix.UserInterface.Buttons.MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_no));
            AppHost.waitUntil(() => UI.activeWindow is LocationScreen && played.gameState == GameState.ACTIVE);
        }

        /// <summary>
        /// Runs last: the game of the process ends here.
        /// </summary>
        [Fact]
        public void J45_the_escape_cheat_exits_the_app_and_disposes_its_resources()
        {
            GameThread.invoke(() => Navigation.gotoMainMenu());
            AppHost.screen<MainMenu>();
            // The pixel resource is loaded while the app runs; its unloading is what shows that
            // resources were disposed.
            Assert.True(GameThread.invoke(() => CommonBundle.pixel.isLoaded));
            // The Escape key state is fed straight into the stage input.
            GameThread.invoke(() => Stage.input.process(new KeyboardState(Keys.Escape)));
            // The test polls from its own thread for up to 30 seconds. SpinUntil returns on
            // timeout, and the assert after it then fails if the resource is still loaded.
            SpinWait.SpinUntil(() => !CommonBundle.pixel.isLoaded, TimeSpan.FromSeconds(30));
            Assert.False(CommonBundle.pixel.isLoaded);
        }
    }
}
