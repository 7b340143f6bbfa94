/*
 * On each frame change the code compares the instances the new frame places with those the last
 * frame showed. Instances that left are detached. The rest are created on first use, given the
 * placement's transform and moved to the bottom child slots in placement order. Instances stay in
 * _instances until the resource changes or the clip is reset. Then nested clips go back to a
 * shared pool and sprites to the sprite pool. Playback lives in a FrameAnimation that steps
 * currentFrame through IFrameAnimable.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// A timeline clip: each frame shows the child instances its resource places on it, bottom
    /// to top, below any children added by code. Each instance is one Sprite or MovieClip kept
    /// for the life of the resource; instances placed with a frame show that frame, the others
    /// play on their own while shown.
    /// </summary>
    public class MovieClip : DisplayContainer, IFrameAnimable
    {
        /// <summary>
        /// Nested clips come from this pool and return to it, reset both before reuse and on
        /// return.
        /// </summary>
        private static readonly ObjectPool<MovieClip> _pool = new ObjectPool<MovieClip> { objectFactory = () => new MovieClip() };

        private readonly FrameAnimation _animation;
        private MovieClipResource _resource;
        /// <summary>
        /// Parallel to the resource's instance list and filled lazily; _shown marks which of them
        /// the current frame places.
        /// </summary>
        private DisplayObject[] _instances;
        private bool[] _shown;
        private int _currentFrame;

        public MovieClip()
        {
            _animation = new FrameAnimation(this);
        }

        public MovieClip(MovieClipResource resource)
            : this()
        {
            this.resource = resource;
        }

        public static void initPool(int count)
        {
            _pool.precacheObjects(count);
        }

        /// <summary>
        /// Setting a resource drops the former instances and shows the first frame.
        /// </summary>
        public MovieClipResource resource
        {
            get { return _resource; }
            set
            {
                releaseInstances();
                _resource = value;
                // The frame is set directly rather than through currentFrame, so the first frame
                // is shown even when the clip was already at frame 0.
                _currentFrame = 0;
                showFrame();
            }
        }

        public int totalFrames
        {
            // At least 1, so the clamp in currentFrame always has a valid range: with no resource
            // or 0 frames, the only frame is 0.
            get { return _resource == null ? 1 : Math.Max(1, _resource.totalFrames); }
        }

        /// <summary>
        /// Clamped to the frames there are.
        /// </summary>
        public int currentFrame
        {
            get { return _currentFrame; }
            set
            {
                int frame = MathHelper.Clamp(value, 0, totalFrames - 1);
                // Setting the frame already shown does nothing, so a placement's fixed frame can
                // be reapplied on every show without rebuilding the nested clip.
                if (frame != _currentFrame)
                {
                    _currentFrame = frame;
                    showFrame();
                }
            }
        }

        public FrameAnimation animation
        {
            get { return _animation; }
        }

        public int ticksPerFrame
        {
            get { return _animation.ticksPerFrame; }
            set { _animation.ticksPerFrame = value; }
        }

        /// <summary>
        /// The handler gets this clip when a play to the end reaches the last frame.
        /// </summary>
        public void onPlayComplete(Action<DisplayObject> handler)
        {
            // Only one handler is kept; a later call replaces the earlier one.
            _animation.completeHandler = () => handler(this);
        }

        /// <summary>
        /// Runs the action each time playback reaches the frame; frames outside the clip are
        /// never reached.
        /// </summary>
        public void setFrameAction(int frame, Action action)
        {
            _animation.setFrameAction(frame, action);
        }

        private void showFrame()
        {
            if (_resource == null || _resource.timeline == null)
            {
                return;
            }
            if (_instances == null)
            {
                _instances = new DisplayObject[_resource.instances.Length];
                _shown = new bool[_resource.instances.Length];
            }
            ClipPlacement[] placements = _resource.timeline[_currentFrame];
            // The previous frame's flags are copied before clearing, to tell instances that stay
            // from those that leave or arrive.
            bool[] wasShown = (bool[])_shown.Clone();
            Array.Clear(_shown, 0, _shown.Length);
            foreach (ClipPlacement placement in placements)
            {
                _shown[placement.instance] = true;
            }
            for (int i = 0; i < _instances.Length; i++)
            {
                if (wasShown[i] && !_shown[i])
                {
                    _instances[i].detachFromContainer();
                }
            }
            for (int i = 0; i < placements.Length; i++)
            {
                ClipPlacement placement = placements[i];
                DisplayObject instance = getInstance(placement.instance);
                instance.position = placement.position;
                instance.scale = placement.scale;
                instance.rotation = placement.rotation;
                instance.alpha = placement.alpha;
                IFrameAnimable animable = (IFrameAnimable)instance;
                // A fixed frame pins the nested clip. Otherwise an instance that just appeared
                // starts looping from its current frame, and one that stayed keeps playing
                // undisturbed.
                if (placement.frame >= 0)
                {
                    animable.currentFrame = placement.frame;
                }
                else if (!wasShown[placement.instance])
                {
                    animable.animation.play(false);
                }
                // Index i stacks placements bottom to top below children added by code. With
                // placements of instances 2 then 0, instance 2 goes to index 0 and instance 0 to
                // index 1.
                addChildAt(instance, i);
            }
        }

        private DisplayObject getInstance(int index)
        {
            if (_instances[index] == null)
            {
                int resourceNum = _resource.instances[index].resourceNum;
                // A negative resource number, or any resource that is not a SpriteResource,
                // reaches Sprite.getFromPool as null.
                object instanceResource = resourceNum < 0 ? null : _resource.depends()[resourceNum];
                if (instanceResource is MovieClipResource)
                {
                    MovieClip clip = _pool.getObject();
                    clip.reset();
                    clip.resource = (MovieClipResource)instanceResource;
                    _instances[index] = clip;
                }
                else
                {
                    _instances[index] = Sprite.getFromPool(instanceResource as SpriteResource);
                }
            }
            return _instances[index];
        }

        private void releaseInstances()
        {
            if (_instances == null)
            {
                return;
            }
            foreach (DisplayObject instance in _instances)
            {
                if (instance is MovieClip)
                {
                    // reset sets a nested clip's resource to null, which releases that clip's own
                    // instances first, so whole trees of clips go back to the pools.
                    instance.reset();
                    _pool.putObject((MovieClip)instance);
                }
                else if (instance != null)
                {
                    Sprite.putToPool((Sprite)instance);
                }
            }
            _instances = null;
            _shown = null;
        }

        internal override void reset()
        {
            base.reset();
            _animation.stop();
            // A value of 0 makes the animation fall back to DisplayObject.defaultTicksPerFrame.
            _animation.ticksPerFrame = 0;
            _animation.completeHandler = null;
            resource = null;
        }
    }
}
