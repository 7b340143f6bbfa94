/*
 * Covers the app outside the levels: start-up, the main menu and options panel, credits,
 * confirmations and the rate dialog, links, reminders and saved settings. All tests share the one
 * running app and its data, so tests that change a setting put it back in a finally block. Taps
 * and keys go through AppHost on the game thread. URLs are read from the host's list of opened
 * links, and log lines from the app's history. `reloaded` checks persistence: it swaps in a fresh
 * AppData loaded from storage, reads a value from it, then restores the live data and packs.
 */
using System;
using System.Linq;
using System.Reflection;
using ActionLib.Common.Logging;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.Platforms;
using ActionLib.UserInterface;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Services;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using Melrelix.UserInterface.Dialogs;
using Melrelix.UserInterface.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Melrelix.Tests
{
    /// <summary>
    /// Start-up, the main menu and its options panel, credits, the dialogs used across screens,
    /// the links handed to the host and the saved settings, in the Android store app.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void J01_launch_from_the_launcher_shows_the_preloader_then_the_main_menu_with_the_Android_config()
        {
            string log = null;
            // The WebRequestCommand error line marks that the campaign request has failed, so the
            // start-up is finished and the rest of the log is present.
            AppHost.waitUntil(() => (log = AppHost.app.getLog()).Contains("[ERROR] WebRequestCommand"));
            // The preloader's line must come at or before the main menu's; if it is missing,
            // IndexOf gives -1, which falls outside the range.
            Assert.InRange(log.IndexOf("PreloaderScreen added"), 0, log.IndexOf("MainMenu added"));
            Assert.Contains("CampaignService: " + CampaignService.SERVER_URL + "/google_play_ads/add_bonus?uid=", log);
            GameThread.invoke(() =>
            {
                // The launcher picks the Play Market edition, with its own purchases API.
                Assert.Same(GameConfig.PLAY_MARKET, AppHost.app.gameConfig);
                Assert.Equal(1, AppHost.app.data.sessionCount);
                // A GUID has been generated and stored for this install.
                Assert.True(Guid.TryParse(AppHost.app.data.appGUID, out _));
                // The campaign request failed on this offline machine and left no mark.
                Assert.False(PersistenceProvider.instance.dataExists(CampaignService.DATA_ID));
                Assert.Same(GameConfig.PLAY_MARKET.purchasesApi, AppHost.app.purchases.api);
            });
            Assert.Contains("AppPurchasesApi: connected", log);
        }

        [Fact]
        public void J03_play_shows_the_intro_the_first_time_and_the_packs_later()
        {
            toMainMenu();
            // Forces the first-time state so that the intro shows.
            GameThread.invoke(() => AppHost.app.data.showIntroInMainMenu = true);
            tapPlay();
            AppHost.screen<IntroScreen>();
            // Showing the intro clears the flag, so the second Play goes to the packs.
            Assert.False(GameThread.invoke(() => AppHost.app.data.showIntroInMainMenu));
            toMainMenu();
            tapPlay();
            AppHost.screen<PackSelectScreen>();
        }

        [Fact]
        public void J04_intro_skipped_or_watched_to_the_end_plays_level_1_1()
        {
            // Runs the skipped path first, then the one watched to the end.
            foreach (bool skip in new[] { true, false })
            {
                toMainMenu();
                GameThread.invoke(() => AppHost.app.data.showIntroInMainMenu = true);
                tapPlay();
                AppHost.screen<IntroScreen>();
                if (skip)
                {
                    // Without the skip, screen<LocationScreen> waits up to its frame limit for the
                    // intro to end.
                    AppHost.tap(AppHost.button(CommonBundle.icon_next));
                }
                LocationScreen location = AppHost.screen<LocationScreen>();
                Assert.Equal(new Point(1, 1), GameThread.invoke(() => new Point(location.loc.packNum, location.loc.levelNum)));
            }
        }

        [Fact]
        public void J05_menu_key_or_options_button_opens_and_closes_the_options_panel()
        {
            toMainMenu();
            // The information button serves as a sign that the options panel is open.
            Assert.Null(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_information));
            // The Help key acts as the menu key.
            AppHost.key(Keys.Help);
            // Gives the panel time to animate before it is checked.
            GameThread.waitFrames(30);
            Assert.NotNull(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_information));
            AppHost.tap(AppHost.button(CommonBundle.icon_options));
            GameThread.waitFrames(30);
            Assert.Null(AppHost.find<MelrelixIconButton>(b => b.icon.resource == CommonBundle.icon_information));
        }

        [Theory]
        [InlineData("icon_music")]
        [InlineData("icon_sound")]
        public void J06_J07_mute_music_or_effects_is_applied_and_saved(string icon)
        {
            openOptions();
            // Reads the CommonBundle static field named by the test data.
            SpriteResource iconResource = (SpriteResource)typeof(CommonBundle).GetField(icon).GetValue(null);
            // Counts as muted only when both the app's flag and the player's state agree.
            Func<bool> muted = icon == "icon_music"
                ? () => AppHost.app.musicMuted && AppHost.app.music.muted
                : () => AppHost.app.effectsMuted && AppHost.app.sounds.muted;
            MuteButton button = AppHost.find<MuteButton>(b => b.icon.resource == iconResource);
            bool before = GameThread.invoke(muted);
            AppHost.tap(button);
            Assert.Equal(!before, GameThread.invoke(muted));
            // The icon shows frame 1 when muted: starting unmuted, the tap mutes it and frame 1 is
            // expected.
            Assert.Equal(before ? 0 : 1, GameThread.invoke(() => button.icon.currentFrame));
            // Two frames pass before the stored data is read back.
            GameThread.waitFrames(2);
            // The new state must also come from storage, not only from memory.
            Assert.Equal(!before, reloaded(muted));
            AppHost.tap(button);
            // The second tap restores the starting state for the tests that follow.
            Assert.Equal(before, GameThread.invoke(muted));
        }

        [Fact]
        public void J08_language_button_changes_the_texts_and_the_choice_is_saved()
        {
            openOptions();
            ChangeLanguageButton button = AppHost.find<ChangeLanguageButton>();
            // The English text, read before switching, must be gone from the credits afterwards.
            string english = GameThread.invoke(() => AppHost.app.data.messages.privacyPolicy);
            Assert.Equal("en", GameThread.invoke(() => AppHost.app.data.messageBundle.langId));
            try
            {
                // The language button's first child is the SpriteButton that takes the tap.
                AppHost.tap(GameThread.invoke(() => (SpriteButton)button.getChildAt(0)));
                Assert.Equal("ru", GameThread.invoke(() => AppHost.app.data.messageBundle.langId));
                // The button's sprite changes to match the chosen language.
                Assert.Same(CommonBundle.button_language_rus, GameThread.invoke(() => ((SpriteButton)button.getChildAt(0)).resource));
                GameThread.waitFrames(2);
                Assert.Equal("ru", reloaded(() => AppHost.app.data.messageBundle.langId));
                AppHost.tap(AppHost.button(CommonBundle.icon_information));
                AppHost.screen<CreditsScreen>();
                Assert.Null(AppHost.find<TextLabel>(l => l.text == english));
                // The credits are rebuilt in the chosen language.
                Assert.NotNull(AppHost.find<TextLabel>(l => l.text == "Политика конфиденциальности"));
            }
            finally
            {
                GameThread.invoke(() =>
                {
                    // The finally block restores English and the -1 value of userSelectedLang,
                    // even when an assertion fails.
                    AppHost.app.data.messageBundle.langId = "en";
                    AppHost.app.data.userSelectedLang = -1;
                });
            }
        }

        [Fact]
        public void J09_credits_return_to_the_menu_by_the_back_button_or_key()
        {
            // Leaves the credits once with the on-screen button, then once with the Back key.
            foreach (bool byKey in new[] { false, true })
            {
                openOptions();
                AppHost.tap(AppHost.button(CommonBundle.icon_information));
                AppHost.screen<CreditsScreen>();
                Assert.NotNull(AppHost.find<TextLabel>(l => l.text == "Version " + Application.APP_VERSION));
                if (byKey)
                {
                    AppHost.key(Keys.Back);
                }
                else
                {
                    AppHost.tap(AppHost.button(CommonBundle.icon_next));
                }
                AppHost.screen<MainMenu>();
            }
        }

        [Fact]
        public void J10_privacy_policy_link_is_handed_to_the_host()
        {
            openOptions();
            AppHost.tap(AppHost.button(CommonBundle.icon_information));
            AppHost.screen<CreditsScreen>();
            // The link button of the credits screen is its ThreePieceButton.
            Assert.Equal(Navigation.MELRELIX_PRIVACY_POLICY_LINK, urlOpenedBy(() => AppHost.tap(AppHost.find<ThreePieceButton>())));
        }

        [Fact]
        public void J11_reset_asks_first_and_only_OK_resets_the_saved_progress()
        {
            // Read on the game thread each time it is invoked.
            Func<bool> completed = () => PackList.getLevelDataByNum(1, 1).completed;
            GameThread.invoke(() =>
            {
                // Stores a completed level so the reset has something to wipe.
                PackList.getLevelDataByNum(1, 1).completed = true;
                AppHost.app.saveNow();
            });
            // No is tried before OK, so a reset by No would show up as a failure.
            foreach (bool ok in new[] { false, true })
            {
                openOptions();
                AppHost.tap(AppHost.button(CommonBundle.icon_dustbin));
                AppHost.dialog<ConfirmationDialog>();
                AppHost.tap(AppHost.button(ok ? CommonBundle.icon_ok : CommonBundle.icon_no));
                // The dialog must be gone before the progress is read.
                AppHost.waitUntil(() => !UI.dialogExists);
                Assert.Equal(!ok, GameThread.invoke(completed));
            }
            // The reset has also reached the stored data.
            Assert.False(reloaded(completed));
            // After the reset, level 1-6 is unlocked.
            Assert.False(GameThread.invoke(() => PackList.getLevelDataByNum(1, 6).locked));
        }

        [Fact]
        public void J12_tutorial_shop_opens_from_the_menu_and_goes_back_to_the_packs()
        {
            openOptions();
            AppHost.tap(AppHost.button(CommonBundle.icon_basket));
            AppHost.screen<MovieShopScreen>();
            AppHost.key(Keys.Back);
            AppHost.screen<PackSelectScreen>();
        }

        [Fact]
        public void J34_rate_dialog_from_the_level_results_answers_rate_later_or_no()
        {
            GameThread.invoke(() =>
            {
                // Fakes the results of a completed level 10 so the level complete screen can show
                // without a level being played.
                AppHost.app.data.packNum = 1;
                AppHost.app.data.levelNum = 10;
                AppHost.app.data.tempLevelData = new LevelData { levelNum = 10, completed = true, flashesCollected = 3 };
            });
            try
            {
                // Each answer is the index of its button after the first child of the dialog's
                // layout; 1 keeps the flag set, 2 and 0 clear it.
                foreach (int answer in new[] { 1, 2, 0 })
                {
                    // Set before each pass, since the answers 2 and 0 clear it.
                    GameThread.invoke(() => AppHost.app.data.showRateThisAppAlert = true);
                    GameThread.invoke(() => Navigation.gotoLevelComplete(Navigation.Transitions.NONE));
                    AppHost.screen<LevelCompleteScreen>();
                    GameThread.invoke(() =>
                    {
                        // The last Android dialog shown, which is the rate prompt.
                        Dialog dialog = Dialog.lastShown;
                        Assert.True(dialog.IsShowing);
                        Assert.Equal(AppHost.app.data.messages.rateAlertCaption, dialog.title);
                        ((Button)((LinearLayout)dialog.contentView).GetChildAt(1 + answer)).PerformClick();
                        Assert.False(dialog.IsShowing);
                        // Only answer 1 keeps the prompt for later.
                        Assert.Equal(answer == 1, AppHost.app.data.showRateThisAppAlert);
                    });
                }
                // One of the answers hands the store's rate URL to the host, and no later link
                // replaces it.
                Assert.Equal(GameThread.invoke(() => GameConfig.PLAY_MARKET.getRateUrl()), ActivityHost.openedUrls.Last());
            }
            finally
            {
                // Restores level 1 and the prompt, even after a failure.
                toMainMenu();
                GameThread.invoke(() =>
                {
                    AppHost.app.data.levelNum = 1;
                    AppHost.app.data.showRateThisAppAlert = true;
                });
            }
        }

        [Fact]
        public void J37_Back_key_cancels_a_confirmation()
        {
            // Keeps the value so it can be put back at the end.
            bool before = GameThread.invoke(() => PackList.getLevelDataByNum(1, 1).completed);
            GameThread.invoke(() => PackList.getLevelDataByNum(1, 1).completed = true);
            openOptions();
            AppHost.tap(AppHost.button(CommonBundle.icon_dustbin));
            AppHost.dialog<ConfirmationDialog>();
            // Back has to close the confirmation without resetting anything.
            AppHost.key(Keys.Back);
            AppHost.waitUntil(() => !UI.dialogExists);
            Assert.True(GameThread.invoke(() => PackList.getLevelDataByNum(1, 1).completed));
            GameThread.invoke(() => PackList.getLevelDataByNum(1, 1).completed = before);
        }

        [Fact]
        public void J39_Facebook_page_opens_in_the_app_if_installed_else_in_the_browser()
        {
            // No pack waits to be unlocked, so the screen stays on the page of pack 4.
            GameThread.invoke(() =>
            {
                // Resets the progress and shows the pack map on the page of pack 4.
                AppHost.app.userResetGame();
                AppHost.app.data.packNum = 4;
                Navigation.gotoPackMap();
            });
            AppHost.screen<PackSelectScreen>();
            try
            {
                foreach (bool installed in new[] { false, true })
                {
                    if (installed)
                    {
                        // Marks the Facebook app as installed in the PackageManager used by the
                        // host.
                        PackageManager.installedPackages.Add("com.facebook.katana");
                    }
                    Assert.Equal(installed ? Navigation.NATIVE_APP_FACEBOOK_MELRELIX_PAGE : Navigation.BROWSER_FACEBOOK_MELRELIX_PAGE,
                        urlOpenedBy(() => AppHost.tap(AppHost.find<SpriteButton>(b => b.resource == CommonBundle.button_facebook))));
                }
            }
            finally
            {
                // Removes the package again so other tests see the browser case.
                PackageManager.installedPackages.Remove("com.facebook.katana");
                GameThread.invoke(() => AppHost.app.data.packNum = 1);
            }
        }

        [Fact]
        public void J40_reminders_are_scheduled_at_start_up_and_again_on_entering_the_background()
        {
            // The first clean-up line in the log comes from start-up, and five schedules follow
            // it.
            Assert.Equal(5, reminders(history().Split('\n').First(l => l.Contains("cleanUpAllSchedules"))));
            GameThread.invoke(() =>
            {
                // Going to the background and back, on the game thread, clears the reminders and
                // schedules them again.
                ActivityHost.moveToBackground(Microsoft.Xna.Framework.Game.Activity);
                ActivityHost.moveToForeground(Microsoft.Xna.Framework.Game.Activity);
            });
            string[] log = history().Split('\n');
            // The last clean-up line belongs to the trip to the background.
            Assert.Equal(5, reminders(log.Last(l => l.Contains("cleanUpAllSchedules"))));
        }

        [Fact]
        public void Platform_device_type_chooses_the_pad_or_phone_layout_of_the_screens()
        {
            AppPlatform platform = GameThread.invoke(() => AppPlatform.instance);
            // deviceType is set through reflection so the layout can be switched while the app
            // runs.
            PropertyInfo deviceType = typeof(AppPlatform).GetProperty("deviceType");
            Assert.Same(DeviceType.IPHONE4, platform.deviceType);
            try
            {
                // Distance from the bottom of the menu to the play button: 310 on a phone, 272 on
                // a pad.
                foreach (var (type, playButtonFromBottom) in new[] { (DeviceType.IPHONE4, 310), (DeviceType.IPAD, 272) })
                {
                    GameThread.invoke(() => deviceType.SetValue(platform, type));
                    // Reopening the main menu builds it again under the device type just set.
                    MainMenu menu = toMainMenu();
                    SpriteButton play = AppHost.find<SpriteButton>(b => b.resource == MainMenuBundle.button_play);
                    // Compared to one decimal place.
                    Assert.Equal(playButtonFromBottom, GameThread.invoke(() => menu.size.Y - play.y), 1);
                }
            }
            finally
            {
                // Puts the phone type back and rebuilds the menu for the tests that follow.
                GameThread.invoke(() => deviceType.SetValue(platform, DeviceType.IPHONE4));
                toMainMenu();
            }
        }

        [Fact]
        public void Application_getLog_returns_the_history_kept_by_the_log_adapter()
        {
            // A unique line, so an entry from an earlier run cannot match it.
            string line = "log line " + Guid.NewGuid();
            Logger.create<MenuTests>().info(line);
            string log = history();
            // The history reaches back to the app's creation.
            Assert.Contains("[INFO] Application: creating application...", log);
            Assert.Contains("[INFO] MenuTests: " + line, log);
        }

        [Fact]
        public void Progress_saved_through_AppPersister_is_loaded_again_after_a_restart()
        {
            // Joins every pack and level field plus the position and wings into one string, so any
            // value that loads differently changes it.
            Func<string> progress = () => string.Join(";", PackList.packList.Select(p => p.packNum + ":" + p.isUnlocked + ":" + p.movieWatchCount + ":"
                + string.Join(",", p.levelsData.Select(l => l.completed + "/" + l.locked + "/" + l.flashesCollected + "/" + l.time + "/" + l.totalJumps + "/" + l.superBonusCollected))))
                + "|" + AppHost.app.data.packNum + "," + AppHost.app.data.levelNum + "," + AppHost.app.data.lastPlayedLevel + "," + AppHost.app.data.userWings;
            toMainMenu();
            string saved = GameThread.invoke(() =>
            {
                // Every field that `progress` reads is given a value other than the reset default.
                LevelData level = PackList.getLevelDataByNum(1, 2);
                level.completed = true;
                level.flashesCollected = 3;
                level.time = 4321;
                level.totalJumps = 2;
                level.superBonusCollected = true;
                PackList.getLevelDataByNum(1, 7).locked = false;
                PackList.getPackByNum(2).isUnlocked = true;
                PackList.getPackByNum(1).movieWatchCount = 2;
                AppHost.app.data.levelNum = 2;
                AppHost.app.data.lastPlayedLevel = 7;
                AppHost.app.data.userWings = 5;
                // Saves at once instead of waiting for the app to do it.
                AppHost.app.saveNow();
                // Snapshot of the live state, taken right after the save.
                return progress();
            });
            try
            {
                Assert.Equal(saved, reloaded(progress));
            }
            finally
            {
                // Resets the progress so the values written here do not leak into other tests.
                GameThread.invoke(AppHost.app.userResetGame);
            }
        }

        // helpers

        private static MainMenu toMainMenu()
        {
            // Navigation is queued on the game thread, then the menu is awaited as the enabled
            // active screen.
            GameThread.invoke(() => Navigation.gotoMainMenu());
            return AppHost.screen<MainMenu>();
        }

        private static void openOptions()
        {
            toMainMenu();
            AppHost.tap(AppHost.button(CommonBundle.icon_options));
            // Waits for the options panel to open.
            GameThread.waitFrames(30);
        }

        private static void tapPlay()
        {
            AppHost.tap(AppHost.find<SpriteButton>(b => b.resource == MainMenuBundle.button_play));
        }

        /// <summary>
        /// The app's log, read on the game thread.
        /// </summary>
        private static string history()
        {
            return GameThread.invoke(() => AppHost.app.getLog());
        }

        /// <summary>
        /// The URL that the action makes the game hand to the host.
        /// </summary>
        private static string urlOpenedBy(Action action)
        {
            // Only URLs opened after this count are considered.
            int before = ActivityHost.openedUrls.Length;
            action();
            // Fails with a timeout if no new URL appears within 60 frames.
            AppHost.waitUntil(() => ActivityHost.openedUrls.Length > before, 60);
            return ActivityHost.openedUrls.Last();
        }

        /// <summary>
        /// The reminders logged as scheduled right after the given clean-up line: ids remind_1 to
        /// remind_5 in order, each with one of the reminder texts.
        /// </summary>
        private static int reminders(string cleanUpLine)
        {
            string[] log = history().Split('\n');
            string[] texts = GameThread.invoke(() => AppHost.app.data.messages.localNotifications);
            // Starts at the line after the first line equal to the clean-up line.
            int start = Array.IndexOf(log, cleanUpLine) + 1;
            int count = 0;
            // Counts schedule lines in a row and stops at the first line of any other kind.
            while (start + count < log.Length && log[start + count].Contains("LocalNotificationApi: schedule: "))
            {
                // count is increased before the id check, so the first line must carry remind_1
                // and the next remind_2.
                string line = log[start + count++];
                Assert.Contains(", remind_" + count + ": ", line);
                // Each line must end with one of the reminder texts of the current language.
                Assert.Contains(texts, text => line.EndsWith(": " + text));
            }
            return count;
        }

        /// <summary>
        /// Loads the saved data as a new start does in Application.initData (a new AppData, the
        /// edition's pack defaults, then AppPersister.loadData and the language), reads it, and
        /// puts the app's own data back.
        /// </summary>
        private static T reloaded<T>(Func<T> read)
        {
            return GameThread.invoke(() =>
            {
                Application app = AppHost.app;
                // data is set through reflection so a fresh instance can stand in for the live
                // one.
                PropertyInfo dataProperty = typeof(Application).GetProperty("data");
                AppData live = app.data;
                // Made while the live packs are still in place; its apply in the finally block
                // restores them after the defaults are set again.
                SecureDataTO packs = new SecureDataTO();
                bool musicMuted = app.musicMuted;
                bool effectsMuted = app.effectsMuted;
                try
                {
                    dataProperty.SetValue(app, new AppData());
                    // Cleared so that only the loaded data can set the mute flags back.
                    app.musicMuted = false;
                    app.effectsMuted = false;
                    PackList.setDefaultPackSetting();
                    // Loads the stored data into the fresh AppData and the default packs.
                    new AppPersister().loadData();
                    app.data.setPreferredLang(app.platform.langId);
                    PackList.initialize();
                    // The reader sees only what storage held.
                    return read();
                }
                finally
                {
                    // The finally block puts back the live data, packs and mute flags even when
                    // the reader throws.
                    dataProperty.SetValue(app, live);
                    PackList.setDefaultPackSetting();
                    packs.apply();
                    PackList.initialize();
                    app.musicMuted = musicMuted;
                    app.effectsMuted = effectsMuted;
                }
            });
        }
    }
}
