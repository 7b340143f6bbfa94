/*
 * Static router for the game's screens, dialogs and outside links. Most public methods build a
 * screen, log an analytics event and pass the screen to changeScreen. changeScreen disables the
 * current screen and then does one of three things: an instant swap, a quick transition or a
 * loading transition. The static transitionsEnabled flag can turn every requested transition into
 * an instant swap. Level progress is read from and written to appData, so replayLevel and
 * gotoNextLevel depend on its packNum and levelNum. Each dialog helper reads the dialog's own size
 * and places it against appSize before calling show.
 */
using System;
using System.Collections.Generic;
using ActionLib.Platforms;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Provider;
using Melrelix.Abstracts;
using Melrelix.Data;
using Melrelix.Location;
using Melrelix.UserInterface.Dialogs;
using Melrelix.UserInterface.Debug;
using Melrelix.UserInterface.Screens;
using Melrelix.UserInterface.Screens.Transitions;
using Microsoft.Xna.Framework;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix {
	class Navigation : AppContext {
		/// <summary>
		/// changeScreen maps QUICK to FastScreenTransition, LOADING to DefaultScreenTransition and
		/// NONE to an immediate UI.changeScreen.
		/// </summary>
		public enum Transitions { QUICK, LOADING, NONE }

		public const string BROWSER_FACEBOOK_MELRELIX_PAGE = "https://www.facebook.com/GlowPuzzleGamePage";
		public const string MELRELIX_PRIVACY_POLICY_LINK = "http://glowpuzzle.example/privacy-policy/";
		public const string NATIVE_APP_FACEBOOK_MELRELIX_PAGE = "fb://profile/000000000000000";

		/// <summary>
		/// While false, every changeScreen call swaps at once, whatever transition was requested.
		/// </summary>
		public static bool transitionsEnabled = true;



		/// <summary>
		/// Reuses the pack and level currently stored in appData.
		/// </summary>
		public static void replayLevel(Transitions transition = Transitions.NONE) {
			playLevel(appData.packNum, appData.levelNum, transition);
		}

		public static void gotoNextLevel(Transitions transition = Transitions.NONE) {
			// For a pack of 12 levels, levelNum 11 leads to level 12 and leaves 12 in appData,
			// while levelNum 12 leads to the pack map with its default transition.
			if (appData.levelNum == PackList.getPackByNum(appData.packNum).levelsCount) {
				gotoPackMap();
			} else {
				// The pre-increment writes the next level into appData before the screen is built,
				// so replayLevel later repeats this new level.
				playLevel(appData.packNum, ++appData.levelNum, transition);
			}
		}

		/// <summary>
		/// The three location methods differ only in the LocationBehaviour passed on; playLevel
		/// defaults to LOADING and the tutorial methods default to NONE.
		/// </summary>
		public static void playLevel(int packNum, int levelNum, Transitions transition = Transitions.LOADING) {
			changeScreen(new LocationScreen(packNum, levelNum, LocationBehaviour.GAME_PLAY), transition);
		}

		public static void playTutorial(int packNum, int levelNum, Transitions transition = Transitions.NONE) {
			changeScreen(new LocationScreen(packNum, levelNum, LocationBehaviour.TUTORIAL_READ), transition);
		}

		public static void recTutorial(int packNum, int levelNum, Transitions transition = Transitions.NONE) {
			changeScreen(new LocationScreen(packNum, levelNum, LocationBehaviour.TUTORIAL_WRITE), transition);
		}

		public static void gotoLevelMapDebug(Transitions transition = Transitions.NONE) {
			changeScreen(new LevelMapDebugScreen(), transition);
		}

		public static void gotoCredits(Transitions transition = Transitions.NONE) {
			app.analytics.logEvent("Screen-CreditsScreen");
			changeScreen(new CreditsScreen(), transition);
		}

		public static void gotoTutorialShop(Transitions transition = Transitions.NONE, AppScreen lastScreen = null) {
			app.analytics.logEvent("Screen-MovieShopScreen");
			// lastScreen is passed through to MovieShopScreen and is null unless the caller
			// supplies one.
			changeScreen(new MovieShopScreen(lastScreen), transition);
		}

		public static void gotoLevelMap(int packNum, Transitions transition = Transitions.NONE) {
			app.analytics.logEvent("Screen-LevelSelectScreen");
			// The pack number is stored before LevelSelectScreen is constructed, so anything its
			// constructor reads from app.data already sees the new pack.
			app.data.packNum = packNum;
			changeScreen(new LevelSelectScreen(), transition);
		}

		public static void gotoPackMap(Transitions transition = Transitions.NONE) {
			app.analytics.logEvent("Screen-PackSelectScreen");
			changeScreen(new PackSelectScreen(), transition);
		}

		public static void gotoMainMenu(bool showTransition = false, Transitions transition = Transitions.NONE) {
			app.analytics.logEvent("Screen-MainMenu");
			changeScreen(new MainMenu(showTransition), transition);
		}

		public static void gotoAllPacksPassedScreen(bool showTransition = false, Transitions transition = Transitions.NONE) {
			// Sums each pack's wings so the analytics event can carry the total together with the
			// haveAllMovies flag.
			var totalWings = 0;
			foreach (PackData pack in PackList.packList){
				totalWings += PackList.totalWings(pack);
			}
			app.analytics.logEvent("All packs complete screen", new Dictionary<string, string> {{"totalWings", totalWings.ToString()}, 
																								{"inAppWasBought", appData.haveAllMovies.ToString()}});
			changeScreen(new AllPacksPassedScreen(), transition);
		}

		

		public static void gotoLevelComplete(Transitions transition = Transitions.LOADING) {
			app.analytics.logEvent("Screen-LevelCompleteScreen");
			changeScreen(new LevelCompleteScreen(), transition);
		}

		public static void gotoPackComplete(Transitions transition = Transitions.LOADING) {
			app.analytics.logEvent("Screen-PackCompleteScreen");
			changeScreen(new PackCompleteScreen(), transition);
		}

		public static void gotoIntro(Transitions transition = Transitions.LOADING) {
			app.analytics.logEvent("Screen-IntroScreen");
			changeScreen(new IntroScreen(), transition);
		}

		public static void gotoFullVersion(string fromLocation) {
			// Only logs an event, recording completed levels, movie watch count and the
			// caller-supplied location string.
			app.analytics.logEvent("Goto full version", new Dictionary<string, string> {{"levels number", AppContext.appData.totalCompletedLevels.ToString()},
																						{"walkthrough", AppContext.appData.totalMovieWatchCount.ToString()},
				                                                                        {"location", fromLocation}});
		}

		public static void rateApp() {
			AppPlatform.instance.openUrl(gameConfig.getRateUrl());
		}

		public static void gotoFaceBookPage() {
			app.analytics.logEvent("Goto Facebook page");
			gotoFaceBookAndroid();
		}

		private static void gotoFaceBookAndroid(){
			PackageManager packageManager = Microsoft.Xna.Framework.Game.Activity.PackageManager;
			// GetPackageInfo throws when the package isn't installed, so reaching the intent means
			// the native app exists; any exception, including one from StartActivity, falls back
			// to the browser page.
			try{
				packageManager.GetPackageInfo("com.facebook.katana", 0);
				var intent = new Intent (Intent.ActionView, global::Android.Net.Uri.Parse (NATIVE_APP_FACEBOOK_MELRELIX_PAGE));
				// Starting an activity from the application context rather than an Activity
				// requires the NewTask flag on Android.
				intent.AddFlags(ActivityFlags.NewTask);
				Microsoft.Xna.Framework.Game.Activity.ApplicationContext.StartActivity (intent);
			}catch(Exception){				
				app.platform.openUrl(BROWSER_FACEBOOK_MELRELIX_PAGE);
			}
		}

		public static void gotoPrivacyPolicy() {
			app.analytics.logEvent("Goto privacy policy");
			AppPlatform.instance.openUrl(MELRELIX_PRIVACY_POLICY_LINK);
		}

		private static void changeScreen(AppScreen screen, Transitions transition) {
			// The current screen is disabled for every transition kind; the quick and loading
			// paths also deactivate it.
			if (UI.currentScreen != null) {
				UI.currentScreen.enabled = false;
			}

			// With transitionsEnabled false, a LOADING request still goes straight to
			// UI.changeScreen.
			if (transition == Transitions.NONE || !transitionsEnabled) {
				UI.changeScreen(screen);
			} else if (transition == Transitions.QUICK) {
				changeScreenQuickly(screen);
			} else if (transition == Transitions.LOADING) {
				changeScreenWithLoading(screen);
			} else {
				UI.changeScreen(screen);
			}
		}

		private static void changeScreenQuickly(AppScreen screen) {
			if (UI.currentScreen != null) {
				UI.currentScreen.deactivate();
			}

			new FastScreenTransition(screen).play();
		}

		/// <summary>
		/// Unlike changeScreen, this checks neither transitionsEnabled nor disables the screen
		/// first, so outside callers always get the loading transition.
		/// </summary>
		public static void changeScreenWithLoading(AppScreen screen) {
			if (UI.currentScreen != null) {
				UI.currentScreen.deactivate();
			}

			new DefaultScreenTransition(screen).play();
		}

		public static void showConfirmationDialog(string caption, string message, Action confirmAction, Action cancelAction = null, Transitions transition = Transitions.QUICK) {
			var dialog = new ConfirmationDialog(caption, message, confirmAction, cancelAction);
			// x is the horizontal midpoint and y centres the dialog vertically: appSize.Y 1280
			// with a dialog height of 400 gives y = 440.
			dialog.position = new Vector2((appSize.X) * 0.5f, (appSize.Y - dialog.size.Y) * 0.5f);
			dialog.show();
		}

		public static void showBuyFullVersionDialog(Action confirmAction, Action cancelAction = null, Transitions transition = Transitions.QUICK) {
			var dialog = new BuyFullVersionDialog(confirmAction, cancelAction);
			dialog.position = new Vector2((appSize.X) * 0.5f, (appSize.Y - dialog.size.Y) * 0.5f);
			dialog.show();
		}

		public static void showHelpDialog(Transitions transition = Transitions.QUICK) {
			app.analytics.logEvent("Dialog-Help");
			var dialog = new HelpDialog();
			dialog.position = new Vector2((appSize.X) * 0.5f, (appSize.Y - dialog.size.Y) * 0.5f);
			dialog.show();
		}

		public static void showCaptureDialog(Action successAction, Action failAction = null, Transitions transition = Transitions.QUICK) {
			// When the parental gate is off, successAction runs at once and no dialog appears.
			if(AppContext.gameConfig.parentalGateEnabled) {
				var dialog = new CaptureDialog(successAction, failAction);
				dialog.position = new Vector2((appSize.X) * 0.5f, (appSize.Y - dialog.size.Y) * 0.5f);
				dialog.show();
			} else {
				successAction.Invoke();
				return;
			}
		}

		public static void showJoinFacebookDialog(Action successAction, Action failAction = null) {
			var dialog = new JoinFacebookDialog(successAction, failAction);
			dialog.position = new Vector2((appSize.X) * 0.5f, (appSize.Y - dialog.size.Y) * 0.5f);
			dialog.show();
		}

		public static void showNextPackUnlockedDialog(Action successAction) {
			// Logs the packNum held in appData at the time the dialog is shown.
			app.analytics.logEvent("Pack unlocked dialog", "packNum", AppContext.appData.packNum.ToString());
			var dialog = new NextPackUnlockedDialog(successAction);
			dialog.position = new Vector2((appSize.X) * 0.5f, (appSize.Y - dialog.size.Y) * 0.5f);
			dialog.show();
		}
	}
}
