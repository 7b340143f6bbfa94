/*
 * Finishes a level after a goal: execute adds the pooled instance to the location engine, and
 * onInitialize deactivates the location, calls goal and caches the current pack, current level and
 * next pack. Each update counts down a frame timer that fades the music once during normal play.
 * When the delay is complete the action removes itself and runs doCompleteAction. In normal play
 * that updates stored progress, fills app.data.tempLevelData for the results screen and navigates
 * there; the tutorial modes either save a recorded walkthrough and replay, or restart tutorial
 * playback.
 */
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Engine.Core;
using Melrelix.Data;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Input;

namespace Melrelix.Location.Actions
{
    public class LevelCompleteAction : LocController
    {
        private const int    MUSIC_DELAY_TIME = 2000;

        private readonly DelayActivity _delay = new DelayActivity(2500);

        /// <summary>
        /// Drops every update; the fade fires only on the update where it is exactly zero, so it
        /// runs once and later negative values do nothing.
        /// </summary>
        private int       _musicDelayTime;
        
        private PackData  _packData;
        private LevelData _levelData;
        private PackData  _nextPackData;

        public LevelCompleteAction()
        {
        }

        public static void execute()
        {
            // One shared instance lives in the actors pool; the isInitialized test stops a second
            // call from adding it again while it is still running.
            LevelCompleteAction action = loc.actorsPool.levelCompleteAction;
            if (!action.isInitialized)
            {
                loc.engine.addComponent(action);
            }
        }

        override protected void onInitialize()
        {
            isUpdatable = true;
            loc.deactivate();
            loc.goal();

            _packData  = PackList.getPackByNum(loc.packNum);
            _levelData = PackList.getLevelDataByNum(loc.packNum, loc.levelNum);
            _nextPackData = PackList.getPackByNum(loc.packNum + 1);
            _musicDelayTime = Stage.timeToFrames(MUSIC_DELAY_TIME);
        }

        override protected void onUpdate()
        {
            _musicDelayTime--;
            if (_musicDelayTime == 0 && loc.behaviour == LocationBehaviour.GAME_PLAY)
            {
                app.music.fadeVolume(400);
            }
            if (_delay.complete)
            {
                removeSelf();
                doCompleteAction();
            }
        }

        private void doCompleteAction()
        {
            switch (loc.behaviour)
            {
                case LocationBehaviour.GAME_PLAY:
                    {
                        unlockNextLevel();

                        // Read before completed is set below, so only first completions run
                        // checkPackComplete, which counts completed levels without this one.
                        if (!_levelData.completed)
                        {
                            checkPackComplete();
                            app.analytics.logEvent("Not-passed level completed", "level", loc.packNum + "_" + loc.levelNum);
                        }
                        else
                        {
                            app.analytics.logEvent("Passed-level completed", "level", loc.packNum + "_" + loc.levelNum);
                        }
                        _levelData.completed = true;

                        // A fresh record for each completion, so flags from an earlier result
                        // cannot carry over.
                        app.data.tempLevelData = new LevelData();
                        
                        // Super bonus needs jumps within the limit and exactly three flashes: with
                        // maxJumps 5, five jumps and three flashes qualify, six jumps do not.
                        if (loc.jumpsCount <= loc.levelConfig.maxJumps && loc.flashCount == 3)
                        {
                            app.data.tempLevelData.superBonusCollected = true;
                            if (!_levelData.superBonusCollected)
                            {
                                // Set only on the first collection; checkPackUnlock reads it, so
                                // replays of a level whose bonus is already stored never unlock a
                                // pack.
                                app.data.tempLevelData.superBonusWasCollectedFirstTime = true;
                            }
                            _levelData.superBonusCollected = true;
                            checkPackUnlock();
                        }

                        loc.flushLocationData();

                        appData.tempLevelData.flashesCollected = loc.flashCount;
                        appData.tempLevelData.totalJumps = loc.jumpsCount;
                        appData.tempLevelData.maxJumps = _levelData.maxJumps;
                        appData.tempLevelData.time = _levelData.time;
                        appData.triesInLevelForTips = 0;

                        Navigation.gotoLevelComplete();
                        
                        appData.achievements.levelCompletedAction();

                        break;
                    }
                case LocationBehaviour.TUTORIAL_WRITE:
                    {
                        // In recording mode the input wrapper must be a LocInputRecorder; any
                        // other type makes this cast throw InvalidCastException.
                        LocInputRecorder recorder   = (LocInputRecorder)loc.inputWrapper;
                        loc.walkthroughConfig.data  = recorder.history;
                        app.data.walkthroughRepo.writeWalkthrough(PackList.patchVersionPackNum(loc.packNum, loc.levelNum), loc.levelNum, loc.walkthroughConfig);
                        Navigation.replayLevel(Navigation.Transitions.NONE);
                        break;
                    }
                case LocationBehaviour.TUTORIAL_READ:
                    {
                        Navigation.playTutorial(appData.packNum, appData.levelNum, Navigation.Transitions.NONE);
                        break;
                    }
            }
        }

        private void unlockNextLevel()
        {
            // With 20 levels, finishing level 20 unlocks nothing and leaves lastPlayedLevel as it
            // was.
            if (loc.levelNum < _packData.levelsCount)
            {
                LevelData nextLevelData = _packData.getLevelData(_levelData.levelNum + 1);
                nextLevelData.locked = false;
                appData.lastPlayedLevel = _levelData.levelNum + 1;
            }
        }

        private void checkPackComplete()
        {
            // Counted before this level is marked completed, so completedCount + 1 below includes
            // it.
            int completedCount = PackList.totalCompletedLevels(_packData);

            if (loc.levelNum == _packData.levelsCount)
            {
                if (_nextPackData == null || !_nextPackData.available || _nextPackData.comingSoon)
                {
                    appData.gotoAllPacksComplete = true;
                    
                }
                else
                {
                    appData.gotoPackComplete = true;
                }
            }

            // With 20 levels and 19 already completed, this first completion finishes the pack
            // whichever level it is; the caller only runs on first completions.
            if (completedCount + 1 == _packData.levelsCount)
            {
                if (_packData.packNum == 0)
                {
                    appData.showPlayTutorialMessage = false;
                }

                app.analytics.logEvent(string.Format("Pack_completed {0}", loc.packNum), new Dictionary<string, string>()
                {
                    {"wings", PackList.totalWings(_packData).ToString()},
                    {"movieWatchCount", _packData.movieWatchCount.ToString()}
                });
            }
        }

        private void checkPackUnlock()
        {
            int wings = appData.totalWings;

            for (int i = 0; i < PackList.packList.Count; i++)
            {
                PackData packData = PackList.getPackByNum(i);

                // Picks the first pack in list order with a nonzero cost within the wing total
                // that is locked and not coming soon; with 30 wings and costs 0, 25, 50, the
                // 25-wing pack unlocks, and the return stops at one.
                if (app.data.tempLevelData.superBonusWasCollectedFirstTime && packData.wingsCost <= wings && !packData.isUnlocked &&
                    !packData.comingSoon && packData.wingsCost != 0)
                {
                    appData.justUnlockedPack   = packData;
                    packData.isUnlocked        = true;
                    packData.getLevelData(1).locked = false;
                    packData.showUnlockMessage = true;
                    return;
                }
            }
        }
    }
}
