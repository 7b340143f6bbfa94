/*
 * Builds a debug cheat panel and hot keys as a singleton, created by initialize() only when the
 * game config enables cheats or the build config is debug or NONE. populateCheats chooses entries
 * from the current screen type, config flags and purchase state at the moment it runs, and the
 * base refreshCheats is called again whenever purchase data arrives. Physics debug drawing and
 * body dragging are kept as flags, so onLocationCreated can apply them again to each newly created
 * location. Most actions change app.data, then save or navigate.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Engine.Resources;
using ActionLib.Profiler;
using ActionLib.Projects.Debug;
using Melrelix.Debug.FarseerPhysics;
using Melrelix.Location.Actions;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Melrelix.Debug
{
    /* Cheat hot keys:
     *
     * key code  |  action
     * ---------------------
     * restart level: R
     * enable tutorial: T
     * level map debug: L
     * next level: N
     * pack complete: P
     * debug drawing phisics: D
     * drag bodies: F
     *
    */
    class AppCheats : CheatsController
    {
        /// <summary>
        /// Set only by initialize(), because the constructor is private, so it stays null when
        /// cheats are not allowed and callers must check for that.
        /// </summary>
        public static AppCheats instance { get; private set; }

        /// <summary>
        /// Overlay for the physics debug view; it exists only while debug drawing is on and is
        /// attached to whichever screen was current when it was made.
        /// </summary>
        private DebugPhysicsSprite _debugPhysicsSprite;

        /// <summary>
        /// Created once and reused; it is added to and removed from the location engine as dragging
        /// is toggled.
        /// </summary>
        private PhysicsDebugController _physicsDebugController;

        /// <summary>
        /// These flags outlive locations so onLocationCreated can apply them again.
        /// </summary>
        private  bool _debugDrawEnabled = false;
        private  bool _dragBodiesEnabled = false;

        public bool debugDrawEnabled
        {
            get{ return _debugDrawEnabled;}
            // Applies at once: true adds a new overlay to the current screen, false detaches it
            // and drops the reference.
            set
            {
                _debugDrawEnabled = value;
                if(_debugDrawEnabled)
                {
                    enableDebugDraw();
                }
                else
                {
                    disableDebugDraw();
                }
            }
        }

        public bool dragBodiesEnabled
        {
            get{return _dragBodiesEnabled;}
            // Removing an initialized controller first means it is never added twice; enabling
            // then adds it to the engine of GameLocation.instance, which must exist at that
            // moment.
            set
            {
                _dragBodiesEnabled = value;
                if(_physicsDebugController.isInitialized)
                {
                    _physicsDebugController.removeSelf();
                }
                if(_dragBodiesEnabled)
                {
                    loc.engine.addComponent(_physicsDebugController);
                }
            }
        }

        /// <summary>
        /// Subscribes to the static location create/dispose events and to purchase data arrival, so
        /// a location created later picks up the current toggles.
        /// </summary>
        AppCheats() : base()
        {
            _physicsDebugController = new PhysicsDebugController();
            Melrelix.Location.GameLocation.locationCreateEvent += onLocationCreated;
            Melrelix.Location.GameLocation.locationDisposeEvent += onLocationDisposed;

            startPos = new Vector2(0, 0);
            Melrelix.Services.PurchasesService.dataReceivedEvent += refreshCheats;
        }

        static Melrelix.Location.GameLocation loc{get{ return Melrelix.Location.GameLocation.instance; }}
        static Application app{get{ return Application.instance; }}

        /// <summary>
        /// Needs Application.instance and its configs to be ready; if no condition holds, no
        /// instance is made and instance stays null.
        /// </summary>
        public static void initialize()
        {
            if(app.gameConfig.cheatsEnabled || app.buildConfig == BuildConfig.CFG_DEBUG || app.buildConfig == BuildConfig.NONE )
                instance = new AppCheats();
        }

        private void onLocationDisposed()
        {
        }

        /// <summary>
        /// Applies the remembered toggles to the newly created location: it builds a fresh overlay
        /// and adds the drag controller to the new engine.
        /// </summary>
        private void onLocationCreated()
        {
            if(_debugDrawEnabled)
            {
                enableDebugDraw();
            }
            if(_dragBodiesEnabled)
            {
                loc.engine.addComponent(_physicsDebugController);
            }
        }

        /// <summary>
        /// Public way to trigger the base refreshCheats from outside the class.
        /// </summary>
        public void refreshCheatsOverride()
        {
            refreshCheats();
        }

        /// <summary>
        /// Location-only cheats appear only while LocationScreen is current, and "reset all"
        /// appears only on other screens, so the two never show together.
        /// </summary>
        protected override void populateCheats()
        {
            addHotKey("exitApp", Keys.Escape, app.exit);

            string buildString = string.Format("build: {0}, highdef: {1}", VersionInfo.buildNumber,  ResourceManager.useHighDefTextures);
            // The build label doubles as the panel toggle; its font is halved to fit the longer
            // text.
            addButton(buildString, toggleCheats).label.fontScale*=0.5f;
            addButton("=> main menu", ()=>{Navigation.gotoMainMenu();}, Keys.M);
            addButton("=> intro", ()=>{Navigation.gotoIntro();});
            addButton("=> level map debug", ()=>{Navigation.gotoLevelMapDebug();}, Keys.L);
            addButton("=> level map ", ()=>{Navigation.gotoLevelMap(app.data.packNum);}, Keys.K);
            addButton("=> pack complete ", ()=>{Navigation.gotoPackComplete();}, Keys.P);
            if(app.gameConfig.tutorialShopEnabled)
                addButton("=> tutorial shop ", ()=>{Navigation.gotoTutorialShop();});
            addButton("=> select pack", ()=>{Navigation.gotoPackMap();}, Keys.S);

            if(app.gameConfig.gameCenterEnabled)
                addButton("=> complete random achievement", ()=>{app.data.achievements.completeRandomAchievement();});
            if(!app.data.haveAllMovies)
                addButton("enable tutorial", ()=>{app.data.haveAllMovies = true; app.saveNow(); }, Keys.T);

            // Offered only in the Play Market config, and only when the store reports the tutorial
            // product as purchased.
            if(app.gameConfig ==  Melrelix.Data.GameConfig.PLAY_MARKET  && app.purchases.api.isProductPurchased(Melrelix.Data.StuffData.MOVIES_ALL.productId) )
            {
                addButton("consume tutorial pack", ()=>{app.data.haveAllMovies = false; app.purchases.api.consumeProduct(Melrelix.Data.StuffData.MOVIES_ALL.productId); app.saveNow();}, Keys.Y);
            }

            // Added wings may reach a pack's cost, so checkPackUnlock runs after the change.
            addButton("+ 10 wings", ()=>{app.data.userWings += 10;app.saveNow(); checkPackUnlock();}, Keys.W);

            if(ActionLib.UserInterface.UI.currentScreen is Melrelix.UserInterface.Screens.LocationScreen)
            {
                addButton("=> play (restart)", restartLevel, Keys.R);
                addButton("=> next Level", ()=>{ Navigation.gotoNextLevel(); }, Keys.N);
                addButton("=> debug physics draw", switchDebugDrawPhysics, Keys.D);
                addButton("=> drag bodies", switchPhysicsDebugController, Keys.F );
                addButton("=> test leaks", ()=>
                        {
                            MemoryLeakController.collectAndTest();
                        }, Keys.X);

                addButton("complete level ", LevelCompleteAction.execute);
                addButton("complete level vs Wings", completeLevelWithWing);
                addHotKey("noActivityDispatch", Keys.A, dispatchNoActivity);
                addButton("enable profiling" , enableProfiling);
            }
            else
            {
                addButton("app_data: reset all" , resetGameState);
            }

            if(ActionLib.UserInterface.UI.currentScreen is Melrelix.UserInterface.Screens.LevelSelectScreen)
            {
                addButton("unlock levels", unlockAllLevels);
                addButton("complete All -1 level", completeAllLevels);
                addButton("completeAll ws Wings", completeAllLevelsWithWings);
            }

            if(ActionLib.UserInterface.UI.currentScreen is Melrelix.UserInterface.Screens.PackSelectScreen)
            {
                addButton("unlock packs", unlockPacks);
            }
            if(ActionLib.UserInterface.UI.currentScreen is Melrelix.UserInterface.Screens.MovieShopScreen)
            {
                addButton("sendTestPurchaseEvent", sendTestPurchaseEvent );
            }

            addButton("debug: show log", ()=> {ActionLib.UserInterface.UI.showDialog(new Melrelix.UserInterface.Debug.LogDialog());} );
            addButton("=> throw eception ", throwException);

            addHotKey("deviceType: ipad", Keys.F1, ()=>{app.debug.changeDeviceType(ActionLib.Platforms.DeviceType.IPAD);});
            addHotKey("deviceType: iphone4", Keys.F2, ()=>{app.debug.changeDeviceType(ActionLib.Platforms.DeviceType.IPHONE4);});
            addHotKey("deviceType: iphone5", Keys.F3, ()=>{app.debug.changeDeviceType(ActionLib.Platforms.DeviceType.IPHONE5);});

            addHotKey("deviceType: next", Keys.F8, ()=>{app.debug.setNextDeviceType();});
            addHotKey("deviceType: prev", Keys.F7, ()=>{app.debug.setPrevDeviceType();});

            // Empty label makes F12 a bare toggle for the cheats panel.
            addHotKey(string.Empty, Keys.F12, toggleCheats);
        }

        /// <summary>
        /// Forces 3 flashes and zero jumps on the location, then runs the normal level-complete
        /// action on that state.
        /// </summary>
        private void completeLevelWithWing()
        {
            loc.flashCount=3;
            loc.levelData.totalJumps = 0;
            LevelCompleteAction.execute();
        }

        private void sendTestPurchaseEvent()
        {
            app.analytics.logPurchase(Melrelix.Data.StuffData.MOVIES_ALL);
        }

        private void enableProfiling()
        {
            // The isActive guard keeps repeated presses from creating a second profiler.
            if(!ActionProfiler.isActive)
            {
                ActionProfiler.updateInterval = 60;
                ActionProfiler.createInstance(8001);
            }
        }

        private void throwException()
        {
            throw new Exception("test exception from cheats");
        }

        /// <summary>
        /// Unlocks pack numbers 0 through 3, clears their locked select-screen graphics and unlocks
        /// each pack's level 1, then reopens the pack map so the changes show.
        /// </summary>
        private void unlockPacks()
        {
            for(int i = 0; i < 4; i++)
            {
                Melrelix.Data.PackList.getPackByNum(i).isUnlocked = true;
                Melrelix.Data.PackList.getPackByNum(i).graphicsInSelectScreenLocked = false;
                Melrelix.Data.PackList.getPackByNum(i).getLevelData(1).locked = false;
            }

            Navigation.gotoPackMap();
        }

        private void unlockAllLevels()
        {
            Melrelix.Data.PackData pack = Melrelix.Data.PackList.getPackByNum(app.data.packNum);
            foreach(Melrelix.Data.LevelData data in pack.levelsData)
            {
                data.locked = false;
            }
            Navigation.gotoLevelMap(app.data.packNum);
        }

        /// <summary>
        /// Levels are numbered from 1, so the loop completes 1 through levelsCount-1 and the last
        /// level is only unlocked; with 10 levels, 1–9 are completed and 10 is left open to play.
        /// </summary>
        private void completeAllLevels()
        {
            Melrelix.Data.PackData pack = Melrelix.Data.PackList.getPackByNum(app.data.packNum);
            for(int i=1; i< pack.levelsCount; i++)
            {
                Melrelix.Data.LevelData data = pack.getLevelData(i);
                data.locked = false;
                data.completed = true;
            }
            pack.getLevelData(pack.levelsCount).locked = false;
            Navigation.gotoLevelMap(app.data.packNum);
            checkPackUnlock();
        }

        /// <summary>
        /// Marks every level of the current pack completed, with its super bonus and 3 flashes,
        /// then unlocks the pack for the next step.
        /// </summary>
        private void completeAllLevelsWithWings()
        {
            Melrelix.Data.PackData pack = Melrelix.Data.PackList.getPackByNum(app.data.packNum);
            foreach(Melrelix.Data.LevelData data in pack.levelsData)
            {
                data.locked = false;
                data.completed = true;
                data.superBonusCollected = true;
                data.flashesCollected = 3;
            }
            pack.getLevelData(pack.levelsCount).locked = false;
            Navigation.gotoLevelMap(app.data.packNum);
            checkPackUnlock();
        }

        /// <summary>
        /// Unlocks at most one pack per call: the first, by pack number from 0, that is locked, not
        /// coming soon, has a nonzero cost and costs no more than totalWings. With 50 wings and
        /// costs 0, 30, 60, pack 1 is unlocked and flagged to show its message.
        /// </summary>
        private void checkPackUnlock()
        {
            int wings = app.data.totalWings;
            for(int i = 0; i < Melrelix.Data.PackList.packList.Count; i++)
            {
                Melrelix.Data.PackData pack = Melrelix.Data.PackList.getPackByNum(i);
                if(pack.wingsCost <= wings && !pack.isUnlocked && !pack.comingSoon && pack.wingsCost != 0)
                {
                    app.data.justUnlockedPack = pack;
                    pack.isUnlocked = true;
                    pack.getLevelData(1).locked = false;
                    pack.showUnlockMessage = true;
                    break;
                }
            }
        }

        private void resetGameState()
        {
            app.cheatsResetGame();
        }

        private void dispatchNoActivity()
        {
            loc.activityListener.forceDispatchEvent();
        }

        public void switchDebugDrawPhysics()
        {
            // Goes through the property so the overlay is added or removed, not just the flag
            // flipped.
            debugDrawEnabled = !debugDrawEnabled;
        }

        public void switchPhysicsDebugController()
        {
            // Goes through the property so the controller is actually added to or removed from the
            // engine.
            dragBodiesEnabled = !dragBodiesEnabled;
        }

        private void restartLevel()
        {
            Navigation.replayLevel();
        }

        private void recLevel()
        {
            Navigation.recTutorial(app.data.packNum, app.data.levelNum);
        }

        private void enableDebugDraw()
        {
            _debugPhysicsSprite = new DebugPhysicsSprite();
            ActionLib.UserInterface.UI.currentScreen.addChild(_debugPhysicsSprite);
        }

        /// <summary>
        /// The null check makes disabling harmless when no overlay exists.
        /// </summary>
        private void disableDebugDraw()
        {
            if(_debugPhysicsSprite != null)
            {
                _debugPhysicsSprite.detachFromContainer();
                _debugPhysicsSprite = null;
            }
        }
    }
}
