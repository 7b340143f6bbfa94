/*
 * Checks MovieClip frame handling on the game thread. Assigning currentFrame clamps it into
 * 0..totalFrames-1. A looping clip with ticksPerFrame 1 advances one frame per tick and wraps. A
 * clip played to the end fires its frame action and its completion callback once, then stays on
 * its last frame. Setup runs in one GameThread.invoke, the test waits 12 frames, and a second
 * invoke asserts and detaches both clips.
 */
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using Xunit;

namespace Melrelix.Tests.Display
{
    public class MovieClipTests
    {
        [Fact]
        public void framesAreClampedAndStepOncePerTicksPerFrame()
        {
            List<int> frames = new List<int>();
            List<string> events = new List<string>();
            MovieClip looping = null;
            MovieClip once = null;
            GameThread.invoke(() =>
            {
                looping = new MovieClip(new MovieClipResource("test/looping") { totalFrames = 5 }) { ticksPerFrame = 1, parent = Stage.root };
                looping.currentFrame = 9;
                Assert.Equal(4, looping.currentFrame);
                looping.currentFrame = -3;
                Assert.Equal(0, looping.currentFrame);
                looping.enterFrameEvent += () => frames.Add(looping.currentFrame);
                AnimationUtil.play(looping);

                once = new MovieClip(new MovieClipResource("test/once") { totalFrames = 3 }) { ticksPerFrame = 2, parent = Stage.root };
                // A negative frame index must never fire; the events assertion below requires
                // "never" to be absent.
                once.setFrameAction(-40, () => events.Add("never"));
                once.setFrameAction(1, () => events.Add("frame " + once.currentFrame));
                once.onPlayComplete(clip => events.Add("complete " + (clip == once)));
                AnimationUtil.playToEnd(once);
            });
            GameThread.waitFrames(12);
            GameThread.invoke(() =>
            {
                // Only the first seven entries are compared, because the clip keeps advancing
                // through all 12 waited frames. Starting from frame 0, the handler sees 1 to 4 and
                // then wraps to 0.
                Assert.Equal(new[] { 1, 2, 3, 4, 0, 1, 2 }, frames.GetRange(0, 7));
                Assert.Equal(new[] { "frame 1", "complete True" }, events);
                // With 3 frames and two ticks per frame, playToEnd leaves the clip on index 2
                // rather than wrapping to 0.
                Assert.Equal(2, once.currentFrame);
                looping.detachFromContainer();
                once.detachFromContainer();
            });
        }
    }
}
