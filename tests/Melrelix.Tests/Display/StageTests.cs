/*
 * Checks that actions queued with Stage.addEvent and Stage.addDrawEvent from a worker task run on
 * the game thread, not the worker's. It also checks that a queued event runs before the
 * enterFrameEvent handler of the same tick. Thread ids and log entries are captured in closures
 * and read only after the handler is removed inside GameThread.invoke.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ActionLib.Display;
using Xunit;

namespace Melrelix.Tests.Display
{
    public class StageTests
    {
        [Fact]
        public void eventsQueuedFromOtherThreadsRunOnTheGameThreadBeforeTheFrame()
        {
            List<string> log = new List<string>();
            int eventThread = 0;
            int frameThread = 0;
            int drawThread = 0;
            Action onFrame = () =>
            {
                frameThread = Environment.CurrentManagedThreadId;
                log.Add("frame " + Stage.tick);
            };
            GameThread.invoke(() => Stage.enterFrameEvent += onFrame);
            int workerThread = Task.Run(() =>
            {
                Stage.addEvent(() =>
                {
                    eventThread = Environment.CurrentManagedThreadId;
                    log.Add("event " + Stage.tick);
                });
                Stage.addDrawEvent(() => drawThread = Environment.CurrentManagedThreadId);
                return Environment.CurrentManagedThreadId;
            }).Result;
            GameThread.waitFrames(3);
            string[] entries = GameThread.invoke(() =>
            {
                Stage.enterFrameEvent -= onFrame;
                return log.ToArray();
            });

            Assert.NotEqual(workerThread, eventThread);
            Assert.Equal(frameThread, eventThread);
            Assert.Equal(frameThread, drawThread);
            int index = Array.FindIndex(entries, entry => entry.StartsWith("event "));
            // An event entry reads "event N", and Substring(6) drops the six-character prefix to
            // leave N. The very next entry must then be "frame N" for the same tick.
            Assert.Equal("frame " + entries[index].Substring(6), entries[index + 1]);
        }
    }
}
