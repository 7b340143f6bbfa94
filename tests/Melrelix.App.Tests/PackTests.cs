/*
 * Drives the Android app through its pack select screen, level map, level results and
 * pack-complete screens, and checks the progress rules behind them. Each test starts with reset,
 * which runs userResetGame and the test's own setup in one GameThread.invoke, so the setup edits
 * fresh progress before any screen is built. win gets a level to its results by setting the flash
 * and jump counts and running LevelCompleteAction. saved checks what was stored by breaking the
 * live value, loading with AppPersister and testing again. Assertions read game objects through
 * GameThread.invoke, while the AppHost helpers tap, drag, send keys and wait for screens.
 */
using System;
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.UserInterface;
using Android.App;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Display;
using Melrelix.Location;
using Melrelix.Location.Actions;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Dialogs;
using Melrelix.UserInterface.LevelsPack;
using Melrelix.UserInterface.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Melrelix.Tests
{
    /// <summary>
    /// Packs, level map, level results and pack completion (J15-J21, J31-J33) on the Android store
    /// app, each from fresh progress, and the progress rules they rest on.
    /// </summary>
    public class PackTests
    {
        /// <summary>
        /// Read again on every access instead of being cached, so it always gives whatever
        /// AppHost.app.data holds at that moment.
        /// </summary>
        private static AppData data
        {
            get { return AppHost.app.data; }
        }

        /// <summary>
        /// Fresh progress with the given setup, then the pack select screen at the given pack.
        /// Setups that leave a pack affordable make the screen unlock it.
        /// </summary>
        private static void openPacks(int packNum, Action setup = null)
        {
            reset(() =>
            {
                // The setup runs before packNum is set and before navigation, so changes such as
                // extra wings are already in place when the pack screen is built.
                setup?.Invoke();
                data.packNum = packNum;
                Navigation.gotoPackMap();
            });
            AppHost.screen<PackSelectScreen>();
        }

        private static void reset(Action setup = null)
        {
            // Resetting and setting up inside one invoke means no game frame runs between them, so
            // nothing acts on the half-made progress.
            GameThread.invoke(() =>
            {
                AppHost.app.userResetGame();
                setup?.Invoke();
            });
        }

        /// <summary>
        /// Plays the level and wins it with the flash and jump counts a test needs: the location
        /// runs LevelCompleteAction as the character reaching the lamp does. Returns once the
        /// results show, or, unless enabled, once their screen is there.
        /// </summary>
        private static void win(int packNum, int levelNum, int flashes, int jumps, int framesPlayed = 0, bool enabled = true)
        {
            GameThread.invoke(() => Navigation.playLevel(packNum, levelNum, Navigation.Transitions.NONE));
            AppHost.screen<LocationScreen>();
            // The counts are set only once the location reports PLAY, so LevelCompleteAction runs
            // on a level that is in play.
            AppHost.waitUntil(() => GameLocation.instance.gameState == GameState.PLAY);
            // Lets game time pass before the win. The rules test passes 130 frames so that the
            // level's recorded time is at least 2.
            GameThread.waitFrames(framesPlayed);
            GameThread.invoke(() =>
            {
                GameLocation.instance.flashCount = flashes;
                GameLocation.instance.jumpsCount = jumps;
                LevelCompleteAction.execute();
            });
            // With enabled false this returns as soon as the results screen is current, so a test
            // can prepare taps before the screen accepts input.
            AppHost.waitUntil(() => UI.currentScreen is LevelCompleteScreen && (UI.currentScreen.enabled || !enabled));
        }

        private static LevelData level(int packNum, int levelNum)
        {
            return PackList.getLevelDataByNum(packNum, levelNum);
        }

        /// <summary>
        /// Levels 1 to count of the pack completed, each with its wing when wings is set.
        /// </summary>
        private static void complete(int packNum, int count, bool wings)
        {
            // The range 1 to count is inclusive. For example, count 11 with wings set gives 11
            // wings.
            for (int i = 1; i <= count; i++)
            {
                level(packNum, i).completed = true;
                level(packNum, i).locked = false;
                level(packNum, i).superBonusCollected = wings;
            }
        }

        /// <summary>
        /// True when the saved progress, loaded back over the live data, gives the condition again.
        /// </summary>
        private static bool saved(Action undo, Func<bool> condition)
        {
            // undo breaks the live value so that the condition fails. Only a loadData that
            // restores the stored value makes it hold again. A false result shows that the stored
            // value differs from the value undo set.
            return GameThread.invoke(() =>
            {
                undo();
                new AppPersister().loadData();
                return condition();
            });
        }

        private static MelrelixIconButton packButton(int packNum)
        {
            // Picks the play icon whose page belongs to the given pack, because every pack page
            // has a play icon with the same resource.
            return AppHost.button(CommonBundle.icon_play, b => ((PackPageRenderer)b.parent).packData.packNum == packNum);
        }

        [Fact]
        public void J15_swiping_packs_sets_the_pack_shows_a_locked_cost_and_back_leads_to_the_menu()
        {
            openPacks(1);
            // Tapping the button inside the wings counter should open the wings tip.
            AppHost.tap(AppHost.waitFor<SpriteButton>(b => b.parent.parent is WingsCountIcon));
            AppHost.waitFor<WingsScreenTip>();

            // Dragging right to left moves to the next pack, which is 2 and still locked, so its
            // cost of 12 wings appears.
            AppHost.drag(AppHost.global(new Vector2(500, 400)), AppHost.global(new Vector2(150, 400)));
            AppHost.waitUntil(() => data.packNum == 2);
            PaperWingsCountIcon cost = AppHost.waitFor<PaperWingsCountIcon>();
            Assert.Equal(12, GameThread.invoke(() => cost.count));

            // The Back key and the next icon on the pack screen both lead back to the main menu.
            AppHost.key(Keys.Back);
            AppHost.screen<MainMenu>();
            openPacks(1);
            AppHost.tap(AppHost.button(CommonBundle.icon_next));
            AppHost.screen<MainMenu>();
        }

        [Fact]
        public void J16_tapping_an_unlocked_pack_opens_its_level_map()
        {
            openPacks(1);
            AppHost.tap(packButton(1));
            AppHost.screen<LevelSelectScreen>();
            Assert.Equal(1, GameThread.invoke(() => data.packNum));
        }

        [Fact]
        public void J17_tapping_a_locked_pack_slides_in_the_missing_wings_until_the_page_is_left()
        {
            // Five levels with wings give 5 wings, so pack 2's cost of 12 leaves 7 missing, the
            // number the panel should show.
            openPacks(2, () => complete(1, 5, true));
            AppHost.tap(packButton(2));
            LockedPackInfoPanel panel = AppHost.waitFor<LockedPackInfoPanel>();
            WingsCountIcon missing = AppHost.find<WingsCountIcon>(w => w.parent == panel);
            Assert.Equal(7, GameThread.invoke(() => missing.count));

            // Dragging left to right goes back to pack 1, and the panel must be removed from the
            // display tree.
            AppHost.drag(AppHost.global(new Vector2(150, 300)), AppHost.global(new Vector2(500, 300)));
            AppHost.waitUntil(() => panel.parent == null && data.packNum == 1);
        }

        [Fact]
        public void J18_wings_unlock_one_affordable_pack_per_check_with_its_first_level_and_save_it()
        {
            // With 32 wings, pack 2 is unlocked as the screen opens, but pack 3 is not yet, which
            // shows one unlock per check.
            openPacks(1, () => data.userWings = 32);
            Assert.True(GameThread.invoke(() => PackList.getPackByNum(2).isUnlocked && !level(2, 1).locked && !PackList.getPackByNum(3).isUnlocked));

            // Pack 3 unlocks on a later check. The screen moves to it and drops its locked
            // graphics, within the larger wait limit given here.
            AppHost.waitUntil(() => PackList.getPackByNum(3).isUnlocked && data.packNum == 3 && !PackList.getPackByNum(3).graphicsInSelectScreenLocked, 400);
            // The 32 wings are not enough for pack 4.
            Assert.False(GameThread.invoke(() => PackList.getPackByNum(4).isUnlocked));
            Assert.True(saved(() =>
            {
                PackList.getPackByNum(3).isUnlocked = false;
                level(3, 1).locked = true;
            }, () => PackList.getPackByNum(3).isUnlocked && !level(3, 1).locked));
        }

        [Fact]
        public void J18_J31_a_first_wing_reaching_the_cost_unlocks_the_pack_and_the_results_announce_it()
        {
            // Eleven levels with wings give 11 wings. Winning level 13 with 3 flashes and 2 jumps
            // earns the 12th, which reaches pack 2's cost of 12.
            reset(() => complete(1, 11, true));
            win(1, 13, 3, 2);
            // The unlock dialog covers the results and must be dismissed before the checks.
            AppHost.tap(AppHost.button(CommonBundle.icon_ok, b => b.parent is NextPackUnlockedDialog));
            AppHost.waitUntil(() => !(UI.activeWindow is NextPackUnlockedDialog));
            Assert.True(GameThread.invoke(() => PackList.getPackByNum(2).isUnlocked && !level(2, 1).locked && level(1, 13).superBonusCollected));
            // After the dialog closes, the results caption still fades in to full alpha.
            AppHost.waitFor<ResultLabel>(l => l.alpha == 1);
        }

        [Fact]
        public void J20_the_coming_soon_pack_hands_the_Facebook_page_to_the_host()
        {
            // Pack 4 is the pack that shows the join panel instead of levels.
            openPacks(4);
            // The count taken before the tap gives the index of the URL this tap adds.
            int opened = ActivityHost.openedUrls.Length;
            JoinUsFaceBookPanel panel = AppHost.waitFor<JoinUsFaceBookPanel>();
            // The tap lands at the left edge of the panel, halfway down.
            AppHost.tap(GameThread.invoke(() => panel.localToGlobal(new Vector2(0, panel.size.Y * 0.5f))));
            AppHost.waitUntil(() => ActivityHost.openedUrls.Length > opened);
            Assert.Equal(Navigation.BROWSER_FACEBOOK_MELRELIX_PAGE, ActivityHost.openedUrls[opened]);
        }

        [Fact]
        public void J21_a_locked_level_ignores_the_tap_an_unlocked_one_plays_and_back_returns_to_packs()
        {
            // On fresh progress the test expects level 8 to be locked and level 3 to be playable.
            reset(() => Navigation.gotoLevelMap(1));
            AppHost.screen<LevelSelectScreen>();
            AppHost.key(Keys.Back);
            AppHost.screen<PackSelectScreen>();
            AppHost.tap(packButton(1));
            AppHost.screen<LevelSelectScreen>();

            AppHost.tap(AppHost.waitFor<LevelButton>(b => b.levelNum == 8));
            // Ninety frames give a wrongly accepted tap time to change the screen before the
            // check.
            GameThread.waitFrames(90);
            Assert.IsType<LevelSelectScreen>(GameThread.invoke(() => UI.currentScreen));
            AppHost.tap(AppHost.waitFor<LevelButton>(b => b.levelNum == 3));
            AppHost.screen<LocationScreen>();
            Assert.Equal((1, 3), GameThread.invoke(() => (data.packNum, data.levelNum)));
        }

        [Fact]
        public void J31_results_are_saved_and_the_counters_run_to_the_final_state()
        {
            reset();
            // With 2 flashes and 3 jumps on level 3, the jump counter ends in its fail state and
            // the caption is the greate message.
            win(1, 3, 2, 3);
            JumpsInfoPanel jumps = AppHost.waitFor<JumpsInfoPanel>();
            // The counter animates, so just after the screen appears it is still below the final
            // 3.
            Assert.True(GameThread.invoke(() => jumps.totalJumps) < 3);
            AppHost.waitUntil(() => jumps.totalJumps == 3 && jumps.isFailState, 600);
            ResultLabel caption = AppHost.waitFor<ResultLabel>(l => l.alpha == 1);
            Assert.Equal(GameThread.invoke(() => data.messages.greate), GameThread.invoke(() => caption.text));
            // Completion, the 2 flashes and the unlocked level 4 must all come back from storage.
            Assert.True(saved(() => level(1, 3).completed = false, () => level(1, 3).completed && level(1, 3).flashesCollected == 2 && !level(1, 4).locked));
        }

        [Fact]
        public void J31_the_first_tap_on_next_skips_the_animation_and_the_second_plays_the_next_level()
        {
            reset();
            // Three flashes and 1 jump give the excellent caption.
            win(1, 3, 3, 1);
            string excellent = GameThread.invoke(() => data.messages.excellent);
            ResultLabel caption = AppHost.waitFor<ResultLabel>(l => l.text == excellent);
            JumpsInfoPanel jumps = AppHost.find<JumpsInfoPanel>();
            MelrelixIconButton next = AppHost.button(CommonBundle.icon_next);
            // The caption starts hidden at alpha 0.
            Assert.Equal(0, GameThread.invoke(() => caption.alpha));
            AppHost.tap(next);
            GameThread.waitFrames(2);
            // After the first tap, within two frames the counter is at its final value of 1 and
            // the caption is fully shown, and the results screen is still current.
            Assert.Equal("1 1 True", GameThread.invoke(() => jumps.totalJumps + " " + caption.alpha + " " + (UI.currentScreen is LevelCompleteScreen)));
            AppHost.tap(next);
            AppHost.screen<LocationScreen>();
            // After the second tap, 160 frames pass before the check for level 4.
            GameThread.waitFrames(160);
            Assert.Equal(4, GameThread.invoke(() => GameLocation.instance.levelNum));
        }

        [Fact]
        public void J31_next_tapped_before_the_effects_start_shows_the_final_caption_and_wing_progress_once()
        {
            reset();
            // enabled is false so that the buttons and the tap point are found before the screen
            // takes input.
            win(1, 3, 1, 1, enabled: false);
            string good = GameThread.invoke(() => data.messages.good);
            ResultLabel caption = AppHost.find<ResultLabel>();
            Sprite progress = AppHost.find<Sprite>(s => s.resource == CommonBundle.wing_progress);
            MelrelixIconButton next = AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_next);
            // The tap point is the centre of next's hit area, in global coordinates.
            Vector2 at = GameThread.invoke(() => next.localToGlobal(next.hitArea.Center.ToVector2()));
            // The screen takes taps 100 ms before its effects start.
            AppHost.waitUntil(() => UI.currentScreen.enabled);
            AppHost.tap(at);
            GameThread.waitFrames(60);
            // A single early tap gives the final caption, full alpha and the final progress frame
            // without replaying the effects.
            Assert.Equal((good, 1f, 2), GameThread.invoke(() => (caption.text, caption.alpha, progress.currentFrame)));
            AppHost.screen<LocationScreen>();
        }

        [Fact]
        public void J31_the_results_lamp_sways_from_its_start_at_the_pace_of_its_period()
        {
            // A bare container at y 100 gets a mover with a 1000 ms period and 5 as its third
            // argument, and its y is recorded on every frame.
            DisplayContainer lamp = null;
            List<float> ys = new List<float>();
            Action record = () => ys.Add(lamp.y);
            GameThread.invoke(() =>
            {
                lamp = new DisplayContainer { parent = Stage.root, y = 100 };
                new DisplayObjectMover(lamp, 1000, 5f, 0f);
                Stage.enterFrameEvent += record;
            });
            GameThread.waitFrames(70);
            GameThread.invoke(() =>
            {
                // Removing the handler and detaching the lamp stop it from running on into later
                // tests.
                Stage.enterFrameEvent -= record;
                lamp.parent = null;
            });
            // From the middle to the bottom anchor 5 below takes half the 1000 ms period.
            Assert.InRange(ys.FindIndex(y => y <= 95.01f), 28, 32);
        }

        [Fact]
        public void J31_replay_plays_the_level_again_and_map_opens_the_level_map()
        {
            reset();
            win(1, 5, 1, 1);
            // Replay plays level 5 again, and a second win is needed to get back to the results
            // and reach the map button.
            AppHost.tap(AppHost.button(CommonBundle.icon_reset));
            AppHost.screen<LocationScreen>();
            Assert.Equal(5, GameThread.invoke(() => GameLocation.instance.levelNum));
            win(1, 5, 1, 1);
            AppHost.tap(AppHost.button(CommonBundle.icon_menu));
            AppHost.screen<LevelSelectScreen>();
        }

        /// <summary>
        /// Wins the last level of the pack with its other levels passed, and goes on from the
        /// results, where next is the only button.
        /// </summary>
        private static void winLastLevel(int packNum)
        {
            reset(() =>
            {
                // Packs 1 to 3 are unlocked, so the final level of the given pack can be played.
                for (int i = 1; i <= 3; i++)
                {
                    PackList.getPackByNum(i).isUnlocked = true;
                }
                // Levels 1 to 23 are completed with wings, and level 24 is won with 3 flashes and
                // 1 jump.
                complete(packNum, 23, true);
            });
            win(packNum, 24, 3, 1);
            // On the last level's results no replay button is offered.
            Assert.Null(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_reset));
            MelrelixIconButton next = AppHost.button(CommonBundle.icon_next);
            // As the J31 test shows, the first tap finishes the animation and the second goes on.
            AppHost.tap(next);
            AppHost.tap(next);
        }

        [Fact]
        public void J32_pack_complete_shows_the_pack_wings_then_map_opens_the_map_and_next_the_next_pack()
        {
            winLastLevel(1);
            AppHost.screen<PackCompleteScreen>();
            WingsCountIcon wings = AppHost.find<WingsCountIcon>();
            // The 24 wings are the 23 set by complete plus 1 from winning level 24.
            Assert.Equal(24, GameThread.invoke(() => wings.count));
            // The stored gotoPackComplete is false once the pack complete screen has been reached.
            Assert.False(saved(() => data.gotoPackComplete = true, () => data.gotoPackComplete));
            AppHost.tap(AppHost.button(CommonBundle.icon_menu));
            AppHost.screen<LevelSelectScreen>();
            Assert.Equal(1, GameThread.invoke(() => data.packNum));

            winLastLevel(1);
            AppHost.screen<PackCompleteScreen>();
            AppHost.tap(AppHost.button(CommonBundle.icon_next));
            AppHost.screen<PackSelectScreen>();
            // next on the pack complete screen opens pack selection at the following pack.
            Assert.Equal(2, GameThread.invoke(() => data.packNum));
        }

        [Fact]
        public void J33_all_packs_passed_leads_next_to_the_highest_available_pack()
        {
            // Finishing pack 3 leads to the all-packs-passed screen instead of pack complete.
            winLastLevel(3);
            AppHost.screen<AllPacksPassedScreen>();
            Assert.False(saved(() => data.gotoAllPacksComplete = true, () => data.gotoAllPacksComplete));
            AppHost.tap(AppHost.button(CommonBundle.icon_next));
            AppHost.screen<PackSelectScreen>();
            // next leads to pack 4, the join pack seen in J20.
            Assert.Equal(4, GameThread.invoke(() => data.packNum));
        }

        [Fact]
        public void Rules_a_win_unlocks_the_next_level_keeps_the_best_flashes_and_a_wing_takes_three_flashes_within_the_jump_limit()
        {
            reset();
            // Three flashes with 3 jumps complete level 9 and unlock level 10 but earn no wing.
            win(1, 9, 3, 3);
            Assert.True(GameThread.invoke(() => level(1, 9).completed && !level(1, 10).locked && level(1, 9).flashesCollected == 3 && data.totalWings == 0));
            // A later win with fewer flashes keeps the best count of 3.
            win(1, 9, 2, 1);
            Assert.True(GameThread.invoke(() => level(1, 9).flashesCollected == 3 && data.totalWings == 0));
            // Three flashes within 2 jumps earn the wing, and the 130 played frames give a
            // recorded time of at least 2.
            win(1, 9, 3, 2, 130);

            GameThread.invoke(() =>
            {
                PackData pack = PackList.getPackByNum(1);
                LevelData won = level(1, 9);
                Assert.True(won.superBonusCollected && won.time >= 2);
                Assert.Equal((1, 1, 3), (data.totalWings, pack.totalWings(), pack.totalFlashes()));
                // For example, a time of 2 gives 100 - 2 + 150 + 100 = 348.
                Assert.Equal(100 - won.time + 3 * 50 + 100, won.totalScore());
                // Level 9 is the only level played, so the pack totals equal its values.
                Assert.Equal(won.time, pack.totalTime());
            });
        }
    }
}
