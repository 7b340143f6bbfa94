/*
 * Debug setup: StartupDev mutes music, puts pack 0, level 7 and a fresh set of level results into
 * the app data, then opens the main menu with no transition. TestDev2Screen is a test screen that,
 * once added, shows a menu background, an additively blended sprite and a particle emitter.
 */
using System;
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;

using Microsoft.Xna.Framework.Graphics;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Debug
{

	public class StartupDev : AppCommand
	{
		public static Action developerCustomAction;

		public StartupDev()
		{
			// The flag is static, so creating this command turns off the preloader screen for
			// StartupCommand as a whole, even before execute runs.
			StartupCommand.showPreloaderScreen = false;
		}

		override public void execute()
		{
			AppContext.app.music.muted = true;

			AppContext.appData.packNum = 0;
			AppContext.appData.levelNum = 7;
			// tempLevelData is replaced by a new LevelData, and the lines below fill it: 3
			// flashes, 1 of 3 jumps, time 1 and the super bonus.
			AppContext.appData.tempLevelData = new LevelData();
			AppContext.appData.tempLevelData.flashesCollected = 3;
			AppContext.appData.tempLevelData.totalJumps = 1;
			AppContext.appData.tempLevelData.maxJumps = 3;
			AppContext.appData.tempLevelData.time = 1;
			AppContext.appData.tempLevelData.superBonusCollected = true;

			Navigation.gotoMainMenu(false, Navigation.Transitions.NONE);
		}
	}

	internal class TestDev2Screen : AppScreen
	{
		public TestDev2Screen()
		{
			// These bundles supply the MainMenuBundle and LocBundle assets that createContent
			// uses.
			bundles = new[]
      {
		   AppBundles.location,
        AppBundles.mainMenu
      };
		}

		override protected void onAdd()
		{
         createContent();
		}

		private void createContent()
		{
         var back = new Sprite(MainMenuBundle.back);
         back.parent = this;

         var sticky = new Sprite(LocBundle.sticky_round_front);
         sticky.position = V(200f, 200f);
			sticky.parent = this;

			var duh = new DrawOptions();
			// Additive blending adds the sprite's color to what is already drawn, so it brightens
			// the background instead of covering it.
			duh.blendState = BlendState.Additive;
			sticky.drawOptions = duh;

			var part = ActionLib.Engine.Particles.ParticlesEmitter.create(CommonParticles.main_name_appear);
			part.position = V(300f, 300f);
			part.parent = this;
		}

	}
}
