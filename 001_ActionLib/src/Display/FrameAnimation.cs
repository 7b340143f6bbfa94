using System;
using System.Collections.Generic;

namespace ActionLib.Display
{
    /// <summary>
    /// Playback state of one frame-animated object, stepped once per stage tick while the object
    /// is on stage: it moves one frame every ticksPerFrame ticks, looping, or stopping on the
    /// last frame and calling completeHandler when it plays to the end.
    /// </summary>
    public class FrameAnimation
    {
        private readonly IFrameAnimable _target;
        private int _ticksPerFrame;
        private int _ticks;
        private Dictionary<int, Action> _frameActions;

        internal bool isPlaying;
        internal bool playsToEnd;

        /// <summary>
        /// Called when a play to the end reaches the last frame.
        /// </summary>
        internal Action completeHandler;

        internal FrameAnimation(IFrameAnimable target)
        {
            _target = target;
        }

        /// <summary>
        /// DisplayObject.defaultTicksPerFrame until set.
        /// </summary>
        public int ticksPerFrame
        {
            get { return _ticksPerFrame > 0 ? _ticksPerFrame : DisplayObject.defaultTicksPerFrame; }
            set { _ticksPerFrame = value; }
        }

        internal void play(bool toEnd)
        {
            isPlaying = true;
            playsToEnd = toEnd;
            _ticks = 0;
        }

        internal void stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Runs the action each time playback reaches the frame; frames outside the clip are
        /// never reached.
        /// </summary>
        internal void setFrameAction(int frame, Action action)
        {
            if (_frameActions == null)
            {
                _frameActions = new Dictionary<int, Action>();
            }
            _frameActions[frame] = action;
        }

        internal void step()
        {
            if (!isPlaying || ++_ticks < ticksPerFrame)
            {
                return;
            }
            _ticks = 0;
            int frame = _target.currentFrame + 1;
            if (frame >= _target.totalFrames)
            {
                if (playsToEnd)
                {
                    isPlaying = false;
                    if (completeHandler != null)
                    {
                        completeHandler();
                    }
                    return;
                }
                frame = 0;
            }
            _target.currentFrame = frame;
            Action action;
            if (_frameActions != null && _frameActions.TryGetValue(frame, out action))
            {
                action();
            }
        }
    }
}
