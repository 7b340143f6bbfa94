using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;
using ActionLib.Display;
using Microsoft.Xna.Framework;

namespace Melrelix.Tests
{
    /// <summary>
    /// The stage of the test process, started once on a thread of its own where its loop keeps
    /// running. Display code of the tests runs there through invoke.
    /// </summary>
    public static class GameThread
    {
        /// <summary>
        /// Runs the game on the game thread and calls the given action once it takes work. The
        /// engine tests start a bare stage; the app tests set it to start the app (AppHost).
        /// </summary>
        public static Action<Action> run = ready =>
        {
            Stage.initialize(DisplayOrientation.Portrait);
            Stage.run(ready);
        };

        private static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(60);
        private static readonly object _lock = new object();
        private static Thread _thread;
        private static volatile Exception _failure;

        /// <summary>
        /// Runs the action on the game thread at the next frame and waits for it, rethrowing what
        /// it throws.
        /// </summary>
        public static void invoke(Action action)
        {
            invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        public static T invoke<T>(Func<T> function)
        {
            ensureStarted();
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            Stage.addEvent(() =>
            {
                try
                {
                    result = function();
                }
                catch (Exception exception)
                {
                    error = exception;
                }
                finally
                {
                    done.Set();
                }
            });
            wait(done.WaitHandle);
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        /// <summary>
        /// Waits until the game thread has run the given number of further frames.
        /// </summary>
        public static void waitFrames(int count)
        {
            ensureStarted();
            long target = Stage.tick + count;
            Stopwatch watch = Stopwatch.StartNew();
            while (Stage.tick < target)
            {
                checkRunning(watch);
                Thread.Sleep(1);
            }
        }

        private static void ensureStarted()
        {
            lock (_lock)
            {
                if (_thread != null)
                {
                    return;
                }
                ManualResetEventSlim ready = new ManualResetEventSlim();
                _thread = new Thread(() =>
                {
                    try
                    {
                        run(ready.Set);
                    }
                    catch (Exception exception)
                    {
                        _failure = exception;
                    }
                });
                _thread.IsBackground = true;
                _thread.Name = "Stage";
                _thread.Start();
                wait(ready.WaitHandle);
            }
        }

        public static void wait(WaitHandle handle)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!handle.WaitOne(20))
            {
                checkRunning(watch);
            }
        }

        private static void checkRunning(Stopwatch watch)
        {
            if (_failure != null)
            {
                throw new InvalidOperationException("The stage stopped", _failure);
            }
            if (watch.Elapsed > TIMEOUT)
            {
                throw new TimeoutException("The game thread did not answer");
            }
        }
    }
}
