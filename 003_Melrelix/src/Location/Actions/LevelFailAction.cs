/*
 * Ends a level after a failure: execute adds the pooled instance to the engine, and onInitialize
 * stops character sleep, deactivates the location and calls fail. When the delay completes it logs
 * whether the level had been passed before, removes itself, pauses the location and replays the
 * level.
 */
using ActionLib.Engine.Core;
using Melrelix.Abstracts;
using Melrelix.Data;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Actions
{
    public class LevelFailAction : LocController
    {
        private readonly DelayActivity _delay = new DelayActivity(2500);

        public LevelFailAction()
        {
        }

        public static void execute()
        {
            LevelFailAction action = loc.actorsPool.levelFailAction;
            loc.engine.addComponent(action);
        }

        public static void cancel()
        {
            LevelFailAction action = loc.actorsPool.levelFailAction;
            // Only a running action is removed, so a cancel when it was never added does nothing.
            if (action.isInitialized)
            {
                loc.engine.removeComponent(action);
            }
        }

        override protected void onInitialize()
        {
            isUpdatable = true;
            loc.charSleepEnabled = false;
            loc.deactivate();
            loc.fail();
        }

        override protected void onUpdate()
        {
            if (_delay.complete)
            {
                LevelData data = PackList.getLevelDataByNum(loc.packNum, loc.levelNum);

                if (!data.completed)
                {
                    app.analytics.logEvent("Not-passed level failed", "level", loc.packNum + "_" + loc.levelNum);
                }
                else
                {
                    app.analytics.logEvent("Passed-level failed", "level", loc.packNum + "_" + loc.levelNum);
                }
                // Removed before pausing and replaying so the delay check cannot fire again.
                removeSelf();
                loc.pause();
                Navigation.replayLevel();
            }
        }
    }
}
