/*
 * Drives levels of the running app the way a player would. Each test resets progress and queues a
 * level on the game thread. It then waits until that level is active under an enabled
 * LocationScreen, and flings, taps and keys it through AppHost. Results are checked on
 * GameLocation.instance, on the live AppData and on the JSON that the app saved. `start` only
 * queues the level, so `waitForPlay` has to follow it before any input is fed. Passing the
 * previous location to `waitForPlay` tells a restart apart from the location it replaced.
 */
using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.Platforms;
using ActionLib.UserInterface;
using Android.App;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Data.Localization;
using Melrelix.Location;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Renderers;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Dialogs;
using Melrelix.UserInterface.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Newtonsoft.Json.Linq;
using Xamarin.InAppBilling;
using Xunit;

namespace Melrelix.Tests
{
    /// <summary>
    /// Inside a level of the Android store app (J22-J30, J35): real flights flung through the
    /// engine's input, the HUD, the pause panel and its dialogs, the tutorial movie and its shop.
    /// </summary>
    public class LevelTests
    {
        /// <summary>
        /// Read anew on each access, so after a replay it already names the new location; tests
        /// that must keep one instance capture it in a local.
        /// </summary>
        private static GameLocation loc
        {
            get { return GameLocation.instance; }
        }

        /// <summary>
        /// The live data of the running app, shared by every test in the process.
        /// </summary>
        private static AppData data
        {
            get { return AppHost.app.data; }
        }

        private static LocalizedMessages messages
        {
            get { return AppHost.app.data.messages; }
        }

        /// <summary>
        /// Fresh progress, then the level playing with the player in control.
        /// </summary>
        private static void play(int packNum, int levelNum, Action setup = null)
        {
            // Passing null as the earlier location accepts any location that plays this level.
            start(packNum, levelNum, setup);
            waitForPlay(packNum, levelNum, null);
        }

        private static void start(int packNum, int levelNum, Action setup = null)
        {
            // The reset, the setup and the navigation run in one call on the game thread, so the
            // setup edits the freshly reset data before the level loads.
            GameThread.invoke(() =>
            {
                // Wipes the progress left by earlier tests; setup runs after it so its changes
                // survive.
                AppHost.app.userResetGame();
                setup?.Invoke();
                Navigation.playLevel(packNum, levelNum, Navigation.Transitions.NONE);
            });
        }

        /// <summary>
        /// Waits until a location other than the given one plays that level with the player in
        /// control, and returns it.
        /// </summary>
        private static GameLocation waitForPlay(int packNum, int levelNum, GameLocation before, LocationBehaviour behaviour = LocationBehaviour.GAME_PLAY)
        {
            // Besides the level and behaviour, requires an ACTIVE state and an enabled
            // LocationScreen as the active window, so input fed next reaches the level; a replay
            // only counts once an instance other than `before` exists.
            AppHost.waitUntil(() => loc != null && loc != before && loc.packNum == packNum && loc.levelNum == levelNum && loc.behaviour == behaviour
                && loc.gameState == GameState.ACTIVE && UI.activeWindow is LocationScreen && UI.activeWindow.enabled);
            return GameThread.invoke(() => loc);
        }

        /// <summary>
        /// The enabled button with that icon once it shows.
        /// </summary>
        private static MelrelixIconButton button(SpriteResource icon, float iconRotation = 0)
        {
            // Buttons can share one icon sprite and differ only in its rotation (resume uses eject
            // at -π/2, back uses next at π), so rotation is matched exactly too.
            return AppHost.button(icon, b => b.icon.rotation == iconRotation);
        }

        /// <summary>
        /// Pauses with the HUD button and waits for the pause panel's buttons to pop in.
        /// </summary>
        private static void pause()
        {
            AppHost.tap(button(LocBundle.loc_icon_pause));
            // The pause is checked on the location's own state rather than on the panel showing.
            AppHost.waitUntil(() => loc.gameState == GameState.PAUSED);
            // Gives the pause panel's buttons time to finish popping in, so later taps land where
            // they end up.
            GameThread.waitFrames(90);
        }

        /// <summary>
        /// The level's progress as the app saved it.
        /// </summary>
        private static JToken savedLevel(int packNum, int levelNum)
        {
            // Reads the raw stored data under the edition's storageId, as written, not the
            // in-memory copy.
            string saved = GameThread.invoke(() => PersistenceProvider.instance.readData(AppHost.app.gameConfig.storageId));
            // The stored text is XML whose root holds a `secure` element, and that element's text
            // is the JSON of the progress.
            JObject secure = JObject.Parse(XDocument.Parse(saved).Root.Element("secure").Value);
            // First throws if the pack or level is absent, which fails the test.
            return secure["packs"].First(p => (int)p["packNum"] == packNum)["levels"].First(l => (int)l["levelNum"] == levelNum);
        }

        [Fact]
        public void J22_flung_onto_the_sticky_wall_the_character_sticks_and_on_to_the_lamp_wins_the_level_and_saves_its_results()
        {
            // Level 1-6 has the sticky wall and the lamp that these two flings reach.
            play(1, 6);
            AppHost.fling(-20, 110);
            // The first fling ends when the red character enters its stuck state.
            AppHost.waitUntil(() => loc.charRed.state == loc.charRed.stickedState);
            // The sticky's particles start white and opaque and fade to half alpha.
            Color[] particles = GameThread.invoke(() => Enumerable.Range(0, loc.wallShadowLayer.numChildren).Select(loc.wallShadowLayer.getChildAt)
                .OfType<Sprite>().Where(s => s.resource == LocBundle.sticky_particle).Select(s => s.color).ToArray());
            // Guards the next assertion, which would pass on an empty array.
            Assert.NotEmpty(particles);
            // Red 255 with alpha 127 or more means the particle is still white and no more than
            // half faded.
            Assert.All(particles, color => Assert.True(color.R == 255 && color.A >= 127, color.ToString()));
            Vector2 stuck = GameThread.invoke(() => loc.charRed.position.vector);
            // The character must stay stuck for 120 frames and drift less than one unit.
            GameThread.waitFrames(120);
            Assert.True(GameThread.invoke(() => loc.charRed.state == loc.charRed.stickedState && Vector2.Distance(stuck, loc.charRed.position.vector) < 1));
            // Its centre lies about a radius (45) off the sticky face, which is at x 374.
            Assert.InRange(374 - stuck.X, 35f, 55f);
            // The second fling leaves the wall towards the lamp.
            AppHost.fling(30, 75);
            AppHost.waitUntil(() => loc.gameState == GameState.GOAL && loc.charRed.state == loc.charRed.goalState);
            // The menu key pauses only a level in play.
            AppHost.key(Keys.Help);
            Assert.Equal(GameState.GOAL, GameThread.invoke(() => loc.gameState));
            AppHost.screen<LevelCompleteScreen>();

            // Two flings give 2 jumps; the three flashes and the super bonus were collected on the
            // way, and the next level, 1-7, gets unlocked.
            JToken won = savedLevel(1, 6);
            Assert.Equal((true, 3, 2, true), ((bool)won["completed"], (int)won["flashesCollected"], (int)won["totalJumps"], (bool)won["superBonusCollected"]));
            Assert.False((bool)savedLevel(1, 7)["locked"]);
            GameThread.invoke(() =>
            {
                // The results kept in memory for the level complete screen; maxJumps is 3 here.
                Assert.Equal((3, 2, 3, true), (data.tempLevelData.flashesCollected, data.tempLevelData.totalJumps, data.tempLevelData.maxJumps, data.tempLevelData.superBonusCollected));
                Assert.True(data.tempLevelData.time >= 1);
                // The saved time has to equal the one just measured, and it is at least 1.
                Assert.Equal(data.tempLevelData.time, (int)won["time"]);
                Assert.Equal(1, data.totalWings);
                Assert.Equal(7, data.lastPlayedLevel);
            });
        }

        /// <summary>
        /// A fling to the right and down takes the character off the screen.
        /// </summary>
        [Fact]
        public void J22_a_character_flung_off_the_screen_loses_and_the_level_replays_by_itself()
        {
            play(1, 1);
            // Captured before the fling, because loc moves to the replay once it starts.
            GameLocation lost = GameThread.invoke(() => loc);
            int tries = GameThread.invoke(() => data.triesInLevel);
            AppHost.fling(80, 40);
            AppHost.waitUntil(() => lost.gameState == GameState.LOSE);
            // At LOSE the lost location is still current, so the replay is a later step.
            Assert.Same(lost, GameThread.invoke(() => loc));

            // Excluding the lost location makes this wait for the new instance.
            GameLocation replay = waitForPlay(1, 1, lost);
            GameThread.invoke(() =>
            {
                Assert.Equal(0, replay.jumpsCount);
                // The automatic replay counts as one more try, and the level stays uncompleted.
                Assert.Equal(tries + 1, data.triesInLevel);
                Assert.False(PackList.getLevelDataByNum(1, 1).completed);
            });
        }

        [Fact]
        public void J22_a_timed_animation_cut_short_by_another_play_or_a_stop_brings_back_no_animation_later()
        {
            play(1, 1);
            // The renderer of the red character, driven directly rather than through play.
            CharRendererController renderer = GameThread.invoke(() => loc.charRed.charState.rendererController);
            GameThread.invoke(() =>
            {
                // A timed animation is cut short within the same call by a plain play.
                renderer.playTime(CharAnims.char_an_electric, 170);
                renderer.play(CharAnims.char_an_sad);
            });
            GameThread.waitFrames(20);
            // After the wait the cutting animation is still current, so nothing restored the timed
            // one.
            Assert.Same(CharAnims.char_an_sad, GameThread.invoke(() => renderer.currentAnim));
            GameThread.invoke(() =>
            {
                // This time the timed animation is cut short by a stop.
                renderer.playTime(CharAnims.char_an_electric, 170);
                renderer.stop();
            });
            GameThread.waitFrames(20);
            // After a stop the timed animation stays the current one and is not replaced later.
            Assert.Same(CharAnims.char_an_electric, GameThread.invoke(() => renderer.currentAnim));
        }

        [Fact]
        public void J23_the_pause_button_and_the_Back_key_pause_and_resume_the_level()
        {
            play(1, 1);
            pause();
            Assert.True(GameThread.invoke(() => loc.engine.isPaused));
            Assert.NotNull(AppHost.find<PausePanel>());
            // The eject icon turned by -π/2 is the resume button of the pause panel.
            AppHost.tap(button(LocBundle.loc_icon_eject, -(float)Math.PI / 2));
            AppHost.waitUntil(() => loc.gameState == GameState.ACTIVE && !loc.engine.isPaused);

            // Back pauses a level in play, and a second Back resumes it.
            AppHost.key(Keys.Back);
            AppHost.waitUntil(() => loc.gameState == GameState.PAUSED && loc.engine.isPaused);
            AppHost.key(Keys.Back);
            AppHost.waitUntil(() => loc.gameState == GameState.ACTIVE && !loc.engine.isPaused);
        }

        [Fact]
        public void J24_the_replay_button_restarts_the_level_as_a_retry()
        {
            play(1, 1);
            GameLocation first = GameThread.invoke(() => loc);
            int tries = GameThread.invoke(() => data.triesInLevel);
            // One real jump must be made so that the replay really restarts a level in progress.
            AppHost.fling(-60, 90);
            AppHost.waitUntil(() => first.jumpsCount == 1);
            // The level's hint hid when the player aimed, and the character may sleep again.
            Assert.True(GameThread.invoke(() => first.charSleepEnabled));
            AppHost.tap(button(LocBundle.loc_icon_reset));
            GameLocation replay = waitForPlay(1, 1, first);
            // The new location starts with no jumps, and the retry adds one to the tries.
            Assert.Equal((0, tries + 1), GameThread.invoke(() => (replay.jumpsCount, data.triesInLevel)));
        }

        [Fact]
        public void J25_skip_asks_first_then_plays_the_next_level_and_is_offered_only_when_that_is_unlocked()
        {
            // After the reset, level 1-7 is still locked, so the pause panel of 1-6 offers no
            // skip.
            play(1, 6);
            pause();
            Assert.Null(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_skip));
            // Back leaves the pause so the next `play` starts from a level in play.
            AppHost.key(Keys.Back);

            play(1, 1);
            pause();
            // From 1-1, skip is offered because 1-2 is unlocked; it asks first and goes on only on
            // OK.
            AppHost.tap(button(CommonBundle.icon_skip));
            AppHost.dialog<ConfirmationDialog>();
            AppHost.tap(button(CommonBundle.icon_ok));
            waitForPlay(1, 2, null);
            Assert.Equal(2, GameThread.invoke(() => data.levelNum));
        }

        [Fact]
        public void J26_the_map_button_of_the_pause_panel_leaves_to_the_level_map()
        {
            // The setup runs after the reset, so the tips counter is 3 when the level starts.
            play(1, 1, () => data.triesInLevelForTips = 3);
            pause();
            AppHost.tap(button(CommonBundle.icon_menu));
            AppHost.screen<LevelSelectScreen>();
            // Leaving to the map sets the tips counter back to 0 and keeps pack 1.
            Assert.Equal((0, 1), GameThread.invoke(() => (data.triesInLevelForTips, data.packNum)));
        }

        [Fact]
        public void J27_help_pages_wrap_around_and_the_last_one_explains_wings()
        {
            play(1, 1);
            pause();
            AppHost.tap(button(CommonBundle.icon_question));
            HelpDialog help = AppHost.dialog<HelpDialog>();
            // The help pages are the frames of the movie clip placed directly in the dialog.
            MovieClip pages = AppHost.find<MovieClip>(clip => clip.parent == help);
            int count = GameThread.invoke(() => pages.totalFrames);
            // With a single page there would be no wrapping to test.
            Assert.True(count > 1);
            Assert.Null(AppHost.find<WingsHelpPage>());

            // One tap here plus count - 2 in the loop makes count - 1 taps, so it ends on the last
            // frame; with 4 pages that is 1 + 2 = 3 taps, giving frame 3.
            AppHost.tap(button(CommonBundle.icon_next));
            for (int page = 1; page < count - 1; page++)
            {
                AppHost.tap(button(CommonBundle.icon_next));
            }
            Assert.Equal(count - 1, GameThread.invoke(() => pages.currentFrame));
            Assert.NotNull(AppHost.find<WingsHelpPage>());
            // Next on the last page wraps round to the first one.
            AppHost.tap(button(CommonBundle.icon_next));
            Assert.Equal(0, GameThread.invoke(() => pages.currentFrame));
            Assert.Null(AppHost.find<WingsHelpPage>());
            // The next icon turned by 180° is the previous button; from the first page it wraps to
            // the last.
            AppHost.tap(button(CommonBundle.icon_next, MathHelper.ToRadians(180)));
            Assert.Equal(count - 1, GameThread.invoke(() => pages.currentFrame));

            AppHost.tap(button(CommonBundle.icon_no));
            AppHost.waitUntil(() => UI.activeWindow is LocationScreen);
            // Back is sent only once the pause panel has fully faded back in.
            AppHost.waitFor<PausePanel>(panel => panel.alpha == 1);
            AppHost.key(Keys.Back);
            AppHost.waitUntil(() => loc.gameState == GameState.ACTIVE);
        }

        [Fact]
        public void J28_a_tap_on_the_formula_shows_the_wings_tip_and_a_tap_elsewhere_hides_it()
        {
            play(1, 1);
            Assert.Null(AppHost.find<LocationWingsTips>());
            LocationFormulaControl formula = AppHost.find<LocationFormulaControl>();
            // Taps the centre of the formula's internal bounds, converted to device pixels.
            AppHost.tap(GameThread.invoke(() => formula.localToGlobal(new Vector2(formula.internalBounds.Center.X, formula.internalBounds.Center.Y))));
            LocationWingsTips tips = AppHost.waitFor<LocationWingsTips>();
            // Lets the tip finish showing before the tap that hides it.
            GameThread.waitFrames(30);
            // A point in app units away from the formula, converted to device pixels.
            AppHost.tap(AppHost.global(new Vector2(320, 300)));
            AppHost.waitUntil(() => tips.parent == null);

            // Level 1-3 shows the wings tip by itself, without a tap.
            play(1, 3);
            AppHost.waitFor<LocationWingsTips>();
        }
    
        [Fact]
        public void J29_a_free_tutorial_movie_asks_first_then_plays_the_walkthrough_again_and_again_until_skipped()
        {
            play(1, 2);
            TutorialMovieButton movieButton = AppHost.find<TutorialMovieButton>();
            // The movie of level 1-2 is free, so its button is unlocked.
            Assert.False(GameThread.invoke(() => movieButton.isLocked));
            AppHost.tap(movieButton);
            AppHost.dialog<ConfirmationDialog>();
            AppHost.tap(button(CommonBundle.icon_ok));

            // The walkthrough runs as a location with the TUTORIAL_READ behaviour rather than
            // GAME_PLAY.
            GameLocation movie = waitForPlay(1, 2, null, LocationBehaviour.TUTORIAL_READ);
            // Starting the movie counts one watch for the pack and one for the level, and records
            // that the button was pressed.
            Assert.Equal((1, 1, true), GameThread.invoke(() => (PackList.getPackByNum(1).movieWatchCount, PackList.getLevelDataByNum(1, 2).movieWatchCount, data.movieTutorialButtonWasPressed)));
            Assert.Null(AppHost.find<TutorialMovieButton>());
            // The walkthrough gets 1200 frames to reach its goal, more than the 900 that waitUntil
            // allows by default.
            AppHost.waitUntil(() => movie.gameState == GameState.GOAL, 1200);
            Assert.Equal((2, 3), GameThread.invoke(() => (movie.jumpsCount, movie.flashCount)));
            // After the goal the walkthrough starts again as a new location, still in tutorial
            // mode.
            GameLocation again = waitForPlay(1, 2, movie, LocationBehaviour.TUTORIAL_READ);

            AppHost.tap(button(LocBundle.loc_icon_skip));
            // Skipping leads to a normal play of the same level, which the movie did not complete.
            waitForPlay(1, 2, again);
            Assert.False(GameThread.invoke(() => PackList.getLevelDataByNum(1, 2).completed));
        }

        [Fact]
        public void J29_the_fifth_retry_of_a_level_points_to_its_tutorial_movie()
        {
            play(1, 1, () =>
            {
                // With the last played level set to 1 and the counter at 4, this start counts as
                // the fifth try.
                data.lastPlayedLevel = 1;
                data.triesInLevelForTips = 4;
            });
            // The tip clip has to sit inside the movie button itself.
            AppHost.waitFor<MovieClip>(clip => clip.resource == CommonBundle.movie_button_tip && clip.parent is TutorialMovieButton);
            // Showing the tip sets the counter back to 0.
            Assert.Equal(0, GameThread.invoke(() => data.triesInLevelForTips));
        }

        [Fact]
        public void J30_level_seven_invites_to_Facebook_once_later_resumes_and_join_opens_the_page()
        {
            // Only started here: `waitForPlay` would never return while the dialog holds the
            // active window and the engine paused.
            start(1, 7);
            AppHost.dialog<JoinFacebookDialog>();
            GameLocation invited = GameThread.invoke(() => loc);
            Assert.True(GameThread.invoke(() => invited.engine.isPaused));
            // The Later button is found by its localized label.
            AppHost.tap(AppHost.waitFor<McWoolTextBtn>(b => b.text == messages.later));
            AppHost.waitUntil(() => UI.activeWindow is LocationScreen && !invited.engine.isPaused);
            // Later keeps the invitation enabled and records level 7 as the level that showed it.
            Assert.Equal((true, 7), GameThread.invoke(() => (data.showJoinFacebookDialog, data.lastLevelJoinFaceebookDialog)));

            // A retry of the same level must not invite again: after 30 frames the level is still
            // the active window.
            AppHost.tap(button(LocBundle.loc_icon_reset));
            waitForPlay(1, 7, invited);
            GameThread.waitFrames(30);
            Assert.IsAssignableFrom<LocationScreen>(GameThread.invoke(() => UI.activeWindow));

            // A new start resets the game, so the invitation shows again.
            start(1, 7);
            AppHost.dialog<JoinFacebookDialog>();
            // Only the URLs opened after this count are examined below.
            int opened = ActivityHost.openedUrls.Length;
            AppHost.tap(AppHost.waitFor<McWoolTextBtn>(b => b.text == messages.join));
            waitForPlay(1, 7, null);
            Assert.False(GameThread.invoke(() => data.showJoinFacebookDialog || loc.engine.isPaused));
            // Either page satisfies the assertion, depending on whether the Facebook app counts as
            // installed.
            Assert.Contains(ActivityHost.openedUrls.Skip(opened), url => url == Navigation.BROWSER_FACEBOOK_MELRELIX_PAGE || url == Navigation.NATIVE_APP_FACEBOOK_MELRELIX_PAGE);
        }

        [Fact]
        public void J35_the_movie_shop_unlocks_the_movies_only_when_the_store_answers_paid_and_saves_them()
        {
            play(1, 1, () =>
            {
                // The setup clears the store double and locks the movies, so the button of level
                // 1-1 starts locked.
                PlayStore.reset();
                data.haveAllMovies = false;
                PackList.getLevelDataByNum(1, 1).tutorialIsFree = false;
            });
            TutorialMovieButton movieButton = AppHost.find<TutorialMovieButton>();
            Assert.True(GameThread.invoke(() => movieButton.isLocked));
            AppHost.tap(movieButton);
            AppHost.screen<MovieShopScreen>();

            // Waits for the buy button to finish loading before it is tapped.
            LoadingBuyButton buy = AppHost.waitFor<LoadingBuyButton>(b => b.active);
            // The tappable part of the buy button is its ThreePieceButton child.
            AppHost.tap(AppHost.find<ThreePieceButton>(b => b.parent == buy));
            // Unless the store is set to pay, the purchase fails: the failure text shows and the
            // button becomes active again.
            AppHost.waitFor<TextField>(t => t.text == messages.inAppFalse);
            AppHost.waitUntil(() => buy.active);
            Assert.False(GameThread.invoke(() => data.haveAllMovies));

            // Only the next purchase is answered as paid.
            PlayStore.payNextPurchase();
            AppHost.tap(AppHost.find<ThreePieceButton>(b => b.parent == buy));
            AppHost.waitFor<TextField>(t => t.text == messages.inAppTrue);
            AppHost.waitUntil(() => data.haveAllMovies && !buy.active);
            // The unlock is also checked in the stored data, not only in memory.
            string saved = GameThread.invoke(() => PersistenceProvider.instance.readData(AppHost.app.gameConfig.storageId));
            Assert.True((bool)JObject.Parse(XDocument.Parse(saved).Root.Element("secure").Value)["haveAllMovies"]);

            // The next icon turned by π leaves the shop and goes back to the level.
            AppHost.tap(button(CommonBundle.icon_next, (float)Math.PI));
            waitForPlay(1, 1, null);
            movieButton = AppHost.find<TutorialMovieButton>();
            Assert.False(GameThread.invoke(() => movieButton.isLocked));
            // Puts the store double and the flag back, so the tests that follow see locked movies
            // again.
            PlayStore.reset();
            GameThread.invoke(() => data.haveAllMovies = false);
        }
    }
}
