/*
 * Base for idle processes owned by a CharIdleController, which is itself a child of a CharState.
 * The getters reach the eyes controller, idle controller and entity through that parent chain. A
 * process can count down a frame timer and raise processCompleteEvent when it runs out, or raise
 * it directly through dispatchProcessComplete.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Core;
using Melrelix.Location.Abstracts;
using System;
using Microsoft.Xna.Framework;

#region \[ Using \] -------------------------------/
#endregion

namespace Melrelix.Location.Elements.Char.States.Idle
{
    public class CharIdleProcess : LocController
    {
        #region \[ Events \] -------------------------/
        public event Action<CharIdleProcess> processCompleteEvent;
        #endregion
        #region \[ Properties \] ---------------------/
        /// <summary>
        /// Remaining frames for a timed process.
        /// </summary>
        public int time;
        protected bool isTimeProcess;
        /// <summary>
        /// stop clears this, so a chained follow-up applies only to the run it was set for.
        /// </summary>
        public CharIdleProcess customFinalProcess;
        #endregion
        #region \[ Components getters \] -------------/
        public CharEyesController eyesController
        {
            get { return ((CharIdleController)parent).eyesController; }
        }

        public CharIdleController idleController
        {
            get { return (CharIdleController)parent; }
        }

        public CharEntity charEntity
        {
            get { return ((CharState)parent.parent).charEntity; }
        }
        #endregion
        #region \[ Constructors \] -------------------/
        public CharIdleProcess()
        {
        }
        #endregion
        #region \[ Template methods \] ---------------/

        protected override void onUpdate()
        {
            base.onUpdate();
            if (isTimeProcess)
            {
                // Example: a time of 3 reaches -1 and completes on the fourth update. Nothing here
                // clears isTimeProcess, so later updates keep decrementing and dispatching while
                // the process is updated.
                time--;
                if (time < 0)
                    dispatchProcessComplete();
            }
        }

        protected override void onInitialize()
        {
            base.onInitialize();
            isUpdatable = true;
        }
        #endregion
        #region \[ Heavies \] ------------------------/

        public virtual void start()
        {
        }

        public virtual void stop()
        {
            customFinalProcess = null;
        }

        public void dispatchProcessComplete(CharIdleProcess nextProcess = null)
        {
            processCompleteEvent.dispatch(nextProcess);
        }

        protected void setRandomTime(int min, int max)
        {
            var seconds = RandomUtil.randomInt(min, max);
            // The random count is treated as seconds and converted to frames, the unit that
            // onUpdate counts down.
            time = Stage.timeToFrames(seconds);
            isTimeProcess = true;
            isUpdatable = true;
        }
        #endregion

        #region \[ Callbacks \] ----------------------/
        #endregion
    }
}
