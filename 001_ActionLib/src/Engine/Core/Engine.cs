using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Motion;

namespace ActionLib.Engine.Core
{
    /// <summary>
    /// The root of a component tree; components added to it are initialized at once. Once started
    /// and while not paused it makes one step per Stage frame: every updatable component gets
    /// onUpdate, then its own tweenManager advances by one frame time.
    /// </summary>
    public class Engine : Component, IHasTweenManager
    {
        private readonly DisplayContainer _owner;
        private readonly TweenManager _tweenManager = new TweenManager();
        private bool _isStarted;
        private bool _isPaused;

        public event Action<Engine> pauseEvent;
        public event Action<Engine> resumeEvent;

        public Engine(DisplayContainer owner)
        {
            _owner = owner;
            initializeRoot(this);
        }

        public TweenManager tweenManager
        {
            get { return _tweenManager; }
        }

        public bool isPaused
        {
            get { return _isPaused; }
        }

        public void start()
        {
            if (!_isStarted)
            {
                _isStarted = true;
                Stage.enterFrameEvent += onEnterFrame;
            }
        }

        public void stop()
        {
            if (_isStarted)
            {
                _isStarted = false;
                Stage.enterFrameEvent -= onEnterFrame;
            }
        }

        /// <summary>
        /// Stops the engine and removes every component, disposing it.
        /// </summary>
        public void dispose()
        {
            stop();
            disposeComponents();
        }

        public void pause()
        {
            if (!_isPaused)
            {
                _isPaused = true;
                pauseEvent.dispatch(this);
            }
        }

        public void resume()
        {
            if (_isPaused)
            {
                _isPaused = false;
                resumeEvent.dispatch(this);
            }
        }

        /// <summary>
        /// Makes the steps at once, started or not, paused or not.
        /// </summary>
        public void doStepsForce(int steps)
        {
            for (int i = 0; i < steps; i++)
            {
                step();
            }
        }

        private void onEnterFrame()
        {
            if (!_isPaused)
            {
                step();
            }
        }

        private void step()
        {
            updateComponents();
            _tweenManager.update(1000.0 / Stage.frameRate);
        }
    }
}
