/*
 * Plays a sequence of steps, one per update, while in the playing state. An entry of 1 calls
 * setStep1 and any other value calls setStep2, both for subclasses to override. One update after
 * the last entry it returns to static and raises animationCompletedEvent; reset stops a sequence
 * without raising it.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using Melrelix.Bundles;

namespace Melrelix.Location.Controllers
{
    public class StepAnimatorBase : Component
    {
        public event Action animationCompletedEvent;

        private LightingState _state;

        private int _timer;
        private int[] _frames;

        public StepAnimatorBase()
        {
        }

        protected override void onInitialize()
        {
            isUpdatable = true;
        }

        protected override void onUpdate()
        {
           
            if (_state == LightingState.PLAYING)
            {
                onUpdateAnimation();
            }
        }

        private void onUpdateAnimation()
        {
            // With three entries, updates 1 to 3 apply the steps and update 4 completes. The
            // increment then leaves _timer at 1, which playAnimation resets to 0.
            if (_timer != _frames.Length)
            {
                if (_frames[_timer] == 1)
                    setStep1();
                else
                    setStep2();
            }
            else
            {
                _timer = 0;
                _state = LightingState.STATIC;

                EventUtil.dispatch(animationCompletedEvent);
            }

            _timer++;
        }

        public void playAnimation(int[] frames)
        {
            _timer = 0;
            _frames = frames;

            _state = LightingState.PLAYING;

        }

        public void reset() {
            _timer = 0;
            _state = LightingState.STATIC;
        }

        protected virtual void setStep1()
        {
        }

        protected virtual void setStep2()
        {
        }

        private enum LightingState : int
        {
            STATIC = 0,
            PLAYING = 1
        }
    }
}
