/*
 * Frame-animated object: settable current frame, frame total, and its FrameAnimation.
 */
namespace ActionLib.Display
{
    public interface IFrameAnimable
    {
        int currentFrame { get; set; }
        int totalFrames { get; }
        FrameAnimation animation { get; }
    }
}
