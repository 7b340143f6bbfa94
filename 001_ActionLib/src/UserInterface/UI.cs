/*
 * A static facade over one ScreenManager built around a root display container. initialize must
 * run once before the screen and dialog operations, which check for it with ensureInitialized and
 * then forward to the manager. Static events let outside code observe screen changes and window
 * additions or removals; the dispatch methods raise them only when at least one handler is
 * subscribed. State lives entirely in static fields, so there is a single UI per process.
 */
using ActionLib.UserInterface.Controls;
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ActionLib.Common.Errors;
using ActionLib.Display;

namespace ActionLib.UserInterface
{
    public class UI
    {
        public static event Action<WindowBase> screenChangingEvent;
        public static event Action<WindowBase> screenChangedEvent;
        public static event Action<WindowBase> windowAddedEvent;
        public static event Action<WindowBase> windowRemovedEvent;

        /// <summary>
        /// Created only by initialize, which refuses a second call, so it is never replaced once
        /// set.
        /// </summary>
        static ScreenManager _screenManager = null;
        /// <summary>
        /// Doubles as the initialization flag: non-null means initialize has run, which both
        /// ensureInitialized and initialize test.
        /// </summary>
        static DisplayContainer _root = null;

        /// <summary>
        /// Set by initialize but publicly writable afterwards; nothing in this class reads it back.
        /// </summary>
        public static Rectangle bounds { get; set; }
        public static Sprite modalFrame { get; set; }

        public static bool dialogExists
        {
            get
            {
                ensureInitialized();
                return _screenManager.dialogExists;
            }
        }

        public static bool screenExists
        {
            get
            {
                ensureInitialized();
                return _screenManager.screenExists;
            }
        }

        /// <summary>
        /// The value is stored on the screen manager, not in this class; the setter requires
        /// initialization.
        /// </summary>
        public static Color modalFrameColor
        { 
            get { return _screenManager.modalFrameColor; }
            set
            {
                ensureInitialized();
                _screenManager.modalFrameColor = value;
            }
        }

        /// <summary>
        /// Gets the stack of displayed dialogs.
        /// You cannot change this list (make it readonly)
        /// </summary>
        public static ReadOnlyCollection<WindowBase> dialogs
        {
            get { return _screenManager.dialogs; }
        }

        /// <summary>
        /// Returns current UI screen.
        /// </summary>
        public static WindowBase currentScreen
        {
            get { return _screenManager.currentScreen; }
        }

        /// <summary>
        /// Returns the currently active dialog or null
        /// </summary>
        public static WindowBase activeWindow
        {
            get { return _screenManager.activeWindow; }
        }

        /// <summary>
        /// Has no effect; all state and members are static, so instances carry nothing.
        /// </summary>
        public UI()
        {
        }

        /// <summary>
        /// _root is checked first, so a second call throws AlreadyInitializedError before anything
        /// is replaced. Passing a null root leaves _root null, and ensureInitialized will still
        /// report the UI as uninitialized.
        /// </summary>
        public static void initialize(DisplayContainer root, Rectangle bounds)
        {
            if (_root != null) throw new AlreadyInitializedError("Object is already initialized");
            _root = root;
            _screenManager = new ScreenManager(_root);
            UI.bounds = bounds;
        }

        /// <summary>
        /// The null check skips raising when no handler is attached; being internal, only code in
        /// this assembly can raise it.
        /// </summary>
        internal static void dispatchScreenChanging(WindowBase screen)
        {
            if (screenChangingEvent != null) screenChangingEvent(screen);
        }

        internal static void dispatchScreenChanged(WindowBase screen)
        {
            if (screenChangedEvent != null) screenChangedEvent(screen);
        }

        /// <summary>
        /// Public, unlike the screen dispatchers, so code outside the assembly can also raise
        /// windowAddedEvent.
        /// </summary>
        public static void dispatchWindowAdded(WindowBase window)
        {
            if (windowAddedEvent != null) windowAddedEvent(window);
        }

        public static void dispatchWindowRemoved(WindowBase window)
        {
            if (windowRemovedEvent != null) windowRemovedEvent(window);
        }

        /// <summary>
        /// Calling before initialize throws NotInitializedError instead of reaching a null manager.
        /// </summary>
        public static void changeScreen(WindowBase screen)
        {
            ensureInitialized();
            _screenManager.changeScreen(screen);
        }

        public static void removeScreen()
        {
            ensureInitialized();
            _screenManager.removeScreen();
        }

        public static void showDialog(WindowBase window)
        {
            ensureInitialized();
            _screenManager.showDialog(window);
        }

        /// <summary>
        /// Begins showing a dialog from a specific position
        /// </summary>
        /// <param name="window"></param>
        /// <param name="position"></param>
        public static void showDialog(WindowBase window, Vector2 position)
        {
            ensureInitialized();
            _screenManager.showDialog(window, position);
        }

        /// <summary>
        /// Hide the top-level dialog
        /// </summary>
        public static void hideDialog()
        {
            ensureInitialized();
            _screenManager.hideDialog();
        }

        /// <summary>
        /// Hides the specific dialog
        /// </summary>
        /// <param name="window"></param>
        public static void hideDialog(WindowBase window)
        {
            ensureInitialized();
            _screenManager.hideDialog(window);
        }

        /// <summary>
        /// Moves window to the top
        /// </summary>
        /// <param name="window"></param>
        public static void activateWindow(WindowBase window)
        {
            ensureInitialized();
            _screenManager.activateWindow(window);
        }

        internal static void deactivateWindow(WindowBase window)
        {
            ensureInitialized();
            _screenManager.deactivateWindow(window);
        }

        /// <summary>
        /// Retrieve dialog of specific type from the current dialog collection.
        /// Returns null if no dialog of this type exists in collection
        /// </summary>
        public static T getDialog<T>() where T : WindowBase
        {
            // Scans dialogs in collection order and returns the first match; since the is test
            // also accepts subclasses of T, with two dialogs deriving from T only the earlier one
            // is returned.
            foreach (WindowBase item in dialogs)
            {
                if (item is T)
                    return (T)item;
            }
            return null;
        }

        /// <summary>
        /// Hides all dialogs
        /// </summary>
        public static void hideAllDialogs()
        {
            ensureInitialized();
            _screenManager.hideAllDialogs();
        }

        /// <summary>
        /// Invokes a callback for every window registered in the UI
        /// </summary>
        public static void forEachWindow(Action<WindowBase> action)
        {
            // Unlike most operations here, this calls the manager without ensureInitialized.
            _screenManager.forEachWindow(action);
        }

        /// <summary>
        /// Shared guard for the forwarding members: throws NotInitializedError until initialize has
        /// stored a non-null root.
        /// </summary>
        static void ensureInitialized()
        {
            if (_root == null) throw new NotInitializedError("Object is not initialized");
        }
    }
}
