/*
 * Runs once at launch. It picks the post-startup action, optionally shows the preloader screen,
 * and loads the persistent resource bundles on a background thread. When loading finishes, it
 * queues doStartup through Stage.addEvent. doStartup depends on those bundles, since it reads
 * CommonBundle.pixel first, and it ends with the stored action and app.dispatchOnStartupComplete.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Media;
using ActionLib.Engine.Resources;
using ActionLib.Motion;
using ActionLib.UserInterface;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.Debug;
using Melrelix.Location.Components;
using Melrelix.UserInterface.Screens;
using System;
using System.ComponentModel;

namespace Melrelix
{
    public class StartupCommand : AppCommand
    {
        // STATIC VARS
        //
        public static bool showPreloaderScreen = true;

        private static Action _startupAction;

        // MAIN CODE
        //
        public StartupCommand()
        {

        }

        public override void execute()
        {
            // The action is stored in a static field before loading starts, because doStartup runs
            // later from the worker's completion callback and invokes it there.
            _startupAction = getStartupAction();

            if (StartupCommand.showPreloaderScreen)
            {
                this.showPreloader();
            }
            
            this.loadPersistentBundlesAsync();
        }

        private void loadPersistentBundles()
        {
            Stage.addDrawEvent(() =>
            {
                ResourceManager.addBundles(AppBundles.persistentBundles);
                this.doStartup();                
            });
        }
        
        private void loadPersistentBundlesAsync()
        {
            var worker = new BackgroundWorker();
				worker.DoWork += (sender, e) =>
	            {
	                ResourceManager.addBundles(AppBundles.persistentBundles);
	            };
			
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error == null)
                {
                    // The completion handler does not run doStartup directly; it queues it onto
                    // the stage. A loading error is rethrown from this handler instead.
                    Stage.addEvent(this.doStartup);
                }
                else
                {
                    throw e.Error;
                }
            };

            worker.RunWorkerAsync();
        }
        
        private void showPreloader()
        {
            var screen = new PreloaderScreen();
            UI.changeScreen(screen);
        }
        
        private void doStartup()
        {
            Stage.pixel = CommonBundle.pixel.frames[0];
            
            initObjectPools();
            initSounds();

            appData.updateDate();
            ++appData.sessionCount;
            
            app.deviceNotifications.initialize();
            app.campaignService.initialize();

            // update achievements
            appData.achievements.updateDataWithGameCenter();

            // Navigation to the first screen happens here, before purchases and cheats are set up.
            // Startup completion is announced only after all of them.
            _startupAction();
            
            // Purchases are skipped for the Amazon config and when purchasesEnabled is false. In
            // those cases app.purchases.initialize is never called, so its api is not assigned
            // here.
            if (GameConfig.AMAZON != gameConfig 
                && gameConfig.purchasesEnabled)
            {
                app.purchases.initialize();
            }

            AppCheats.initialize();

            if (AppCheats.instance != null)
            {
                AppCheats.instance.refreshCheatsOverride();
            }

            app.dispatchOnStartupComplete();
        }

        private static void initObjectPools()
        {
            Sprite.initPool(256);
            MovieClip.initPool(256);

            BitmapEffect.pool.precacheObjects(100);
            ParticlesExplode.initPool(100);

            TweenManager.initPool(50, 4, 4);
        }

        private static void initSounds()
        {
            app.music.defaultVolume = app.data.menuMusicVolume;
        }

        private Action getStartupAction()
        {
            if (!app.isDevMode)
            {
                return () => Navigation.gotoMainMenu(true, Navigation.Transitions.NONE);
            }

            // In dev mode the StartupDev instance is created now, and its execute method runs
            // later as the startup action.
            return new StartupDev().execute;
        }
    }
}
