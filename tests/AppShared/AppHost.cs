using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Melrelix.Location;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Screens;

namespace Melrelix.Tests
{
    /// <summary>
    /// The app of a test process: started once through the Android host, from the given launcher
    /// activity, with its saved data in a folder of its own. Tests drive it through the engine's
    /// input on the game thread.
    /// </summary>
    public static class AppHost
    {
        private const int TOUCH_ID = 11;

        public static Application app
        {
            get { return Application.instance; }
        }

        /// <summary>
        /// Makes the test process start the app from the activity, as the host starts the
        /// launcher; the game is ready once the main menu shows.
        /// </summary>
        public static void use(Type launcher)
        {
            string home = Path.Combine(Path.GetTempPath(), "melrelix-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("HOME", home);
            GameThread.run = ready =>
            {
                Action<WindowBase> shown = null;
                shown = screen =>
                {
                    if (screen is MainMenu)
                    {
                        UI.screenChangedEvent -= shown;
                        ready();
                    }
                };
                UI.screenChangedEvent += shown;
                ActivityHost.startActivity(launcher);
                while (ActivityHost.runNext())
                {
                }
            };
        }

        /// <summary>
        /// Runs frames until the condition, read on the game thread, holds.
        /// </summary>
        public static void waitUntil(Func<bool> condition, int maxFrames = 900)
        {
            for (int frame = 0; !GameThread.invoke(condition); frame++)
            {
                if (frame == maxFrames)
                {
                    throw new TimeoutException("Not reached in " + maxFrames + " frames");
                }
            }
        }

        /// <summary>
        /// Waits for the screen of that type to be the active window, and returns it.
        /// </summary>
        public static T screen<T>() where T : WindowBase
        {
            waitUntil(() => UI.currentScreen is T && UI.activeWindow == UI.currentScreen && UI.currentScreen.enabled);
            return GameThread.invoke(() => (T)UI.currentScreen);
        }

        /// <summary>
        /// Waits for the dialog of that type to be the active window, and returns it.
        /// </summary>
        public static T dialog<T>() where T : WindowBase
        {
            waitUntil(() => UI.activeWindow is T && UI.activeWindow.enabled);
            return GameThread.invoke(() => (T)UI.activeWindow);
        }

        /// <summary>
        /// The first visible object on stage of that type that matches, topmost last.
        /// </summary>
        public static T find<T>(Func<T, bool> match = null) where T : DisplayObject
        {
            return GameThread.invoke(() => findOnStage(match));
        }

        private static T findOnStage<T>(Func<T, bool> match) where T : DisplayObject
        {
            T found = null;
            visit(Stage.root, o =>
            {
                if (o is T t && (match == null || match(t)))
                {
                    found = t;
                }
            });
            return found;
        }

        private static void visit(DisplayObject o, Action<DisplayObject> action)
        {
            if (!o.visible)
            {
                return;
            }
            action(o);
            DisplayContainer container = o as DisplayContainer;
            for (int i = 0; container != null && i < container.numChildren; i++)
            {
                visit(container.getChildAt(i), action);
            }
        }

        /// <summary>
        /// Waits until a visible object of that type that matches is on stage, and returns it.
        /// </summary>
        public static T waitFor<T>(Func<T, bool> match = null) where T : DisplayObject
        {
            T found = null;
            waitUntil(() => (found = findOnStage(match)) != null);
            return found;
        }

        /// <summary>
        /// The enabled icon button with that icon, once it shows.
        /// </summary>
        public static MelrelixIconButton button(SpriteResource icon, Func<MelrelixIconButton, bool> match = null)
        {
            return waitFor<MelrelixIconButton>(b => b.icon.resource == icon && b.enabled && (match == null || match(b)));
        }

        /// <summary>
        /// A finger pressed on the middle of the button's hit area and lifted the next frame.
        /// </summary>
        public static void tap(IButton button)
        {
            tap(GameThread.invoke(() => ((DisplayObject)button).localToGlobal(button.hitArea.Center.ToVector2())));
        }

        /// <summary>
        /// A tap at a point in device pixels.
        /// </summary>
        public static void tap(Vector2 point)
        {
            feed(new[] { point, point });
        }

        /// <summary>
        /// A finger pressed at from, moved to to over the given frames, held there until the
        /// frame count is reached, then lifted.
        /// </summary>
        public static void drag(Vector2 from, Vector2 to, int moveFrames = 10, int frames = 12)
        {
            Vector2[] points = new Vector2[frames];
            for (int i = 0; i < frames; i++)
            {
                points[i] = Vector2.Lerp(from, to, Math.Min(1, i / (float)moveFrames));
            }
            feed(points);
        }

        /// <summary>
        /// The red character pulled by a finger by (dx, dy) location units and let go, as a
        /// player flings it.
        /// </summary>
        public static void fling(float dx, float dy)
        {
            Vector2[] points = GameThread.invoke(() =>
            {
                GameLocation loc = GameLocation.instance;
                Vector2 at = loc.charRed.position.vector;
                return new[] { loc.content.localToGlobal(at), loc.content.localToGlobal(at + new Vector2(dx, dy)) };
            });
            drag(points[0], points[1], 5, 26);
        }

        /// <summary>
        /// One frame of the touch screen with this finger, which stays down between a press and
        /// its release.
        /// </summary>
        public static void touch(TouchLocationState state, Vector2 point)
        {
            feed(new[] { point }, state);
        }

        /// <summary>
        /// One touch state a frame, on frames in a row as a touch screen gives them: pressed at
        /// the first point, moved along the others, released at the last. The desktop mouse, which
        /// the stage reads every frame as well, is kept under the finger.
        /// </summary>
        private static void feed(Vector2[] points, TouchLocationState? only = null)
        {
            int frames = points.Length;
            ManualResetEventSlim done = new ManualResetEventSlim();
            int frame = 0;
            Action step = null;
            step = () =>
            {
                Vector2 point = points[frame];
                TouchLocationState state = only ?? (frame == 0 ? TouchLocationState.Pressed
                    : frame == frames - 1 ? TouchLocationState.Released : TouchLocationState.Moved);
                Mouse.SetPosition((int)point.X, (int)point.Y);
                Stage.input.process(new TouchCollection(new[] { new TouchLocation(TOUCH_ID, state, point) }));
                if (++frame < frames)
                {
                    Stage.addEvent(step);
                }
                else
                {
                    done.Set();
                }
            };
            GameThread.invoke(() => Stage.addEvent(step));
            GameThread.wait(done.WaitHandle);
        }

        /// <summary>
        /// A hardware key held for one frame.
        /// </summary>
        public static void key(Keys key)
        {
            GameThread.invoke(() => Stage.input.process(new KeyboardState(key)));
            GameThread.waitFrames(2);
        }

        /// <summary>
        /// The point in device pixels of an app-unit position on the root.
        /// </summary>
        public static Vector2 global(Vector2 appPoint)
        {
            return GameThread.invoke(() => Stage.root.localToGlobal(appPoint));
        }
    }
}
