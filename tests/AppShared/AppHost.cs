using System;
using System.Collections.Generic;
using System.IO;
using ActionLib.Display;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Android.App;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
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
            return GameThread.invoke(() =>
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
            });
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
        /// A finger pressed on the middle of the button's hit area and lifted a frame later.
        /// </summary>
        public static void tap(IButton button)
        {
            Vector2 point = GameThread.invoke(() =>
            {
                Rectangle area = button.hitArea;
                return ((DisplayObject)button).localToGlobal(new Vector2(area.Center.X, area.Center.Y));
            });
            tap(point);
        }

        /// <summary>
        /// A tap at a point in device pixels.
        /// </summary>
        public static void tap(Vector2 point)
        {
            touch(TouchLocationState.Pressed, point);
            touch(TouchLocationState.Released, point);
        }

        /// <summary>
        /// A finger pressed at from, moved to to over the given frames, then lifted.
        /// </summary>
        public static void drag(Vector2 from, Vector2 to, int frames = 10)
        {
            touch(TouchLocationState.Pressed, from);
            for (int i = 1; i <= frames; i++)
            {
                touch(TouchLocationState.Moved, Vector2.Lerp(from, to, i / (float)frames));
            }
            touch(TouchLocationState.Released, to);
        }

        /// <summary>
        /// One frame of the touch screen with this finger.
        /// </summary>
        public static void touch(TouchLocationState state, Vector2 point)
        {
            GameThread.invoke(() => Stage.input.process(new TouchCollection(new[] { new TouchLocation(TOUCH_ID, state, point) })));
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
