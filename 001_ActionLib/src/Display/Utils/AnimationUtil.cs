using ActionLib.Common.Utils;

namespace ActionLib.Display.Utils
{
    /// <summary>
    /// Playback of frame-animated objects. Ordinary static methods, so that a "using static"
    /// import can call them by their simple names.
    /// </summary>
    public static class AnimationUtil
    {
        /// <summary>
        /// Plays from the current frame, looping.
        /// </summary>
        public static void play(IFrameAnimable target)
        {
            target.animation.play(false);
        }

        /// <summary>
        /// Plays from the current frame to the last one, stays there and reports completion.
        /// </summary>
        public static void playToEnd(IFrameAnimable target)
        {
            target.animation.play(true);
        }

        public static void stop(IFrameAnimable target)
        {
            target.animation.stop();
        }

        public static void gotoFirstFrame(IFrameAnimable target)
        {
            target.currentFrame = 0;
        }

        public static void gotoLastFrame(IFrameAnimable target)
        {
            target.currentFrame = target.totalFrames - 1;
        }

        /// <summary>
        /// Stays on the last frame.
        /// </summary>
        public static void gotoNextFrame(IFrameAnimable target)
        {
            target.currentFrame = target.currentFrame + 1;
        }

        /// <summary>
        /// Stays on the first frame.
        /// </summary>
        public static void gotoPrevFrame(IFrameAnimable target)
        {
            target.currentFrame = target.currentFrame - 1;
        }

        public static void gotoRandomFrame(IFrameAnimable target)
        {
            target.currentFrame = RandomUtil.randomInt(0, target.totalFrames - 1);
        }
    }

    /// <summary>
    /// The AnimationUtil calls that are also used as extension methods.
    /// </summary>
    public static class FrameAnimableExtensions
    {
        public static void gotoFirstFrame(this IFrameAnimable target)
        {
            AnimationUtil.gotoFirstFrame(target);
        }

        public static void gotoLastFrame(this IFrameAnimable target)
        {
            AnimationUtil.gotoLastFrame(target);
        }
    }
}
