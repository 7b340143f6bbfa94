using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ActionLib.UserInterface
{
    /// <summary>
    /// Holds the current screen and the stack of dialogs above it in two layers of the root, and
    /// keeps one window active: the top dialog, else the screen.
    /// </summary>
    internal class ScreenManager
    {
        private static readonly Keys[] _allKeys = (Keys[])Enum.GetValues(typeof(Keys));

        private readonly DisplayContainer _screenLayer = new DisplayContainer();
        private readonly DisplayContainer _dialogLayer = new DisplayContainer();
        private readonly List<WindowBase> _dialogs = new List<WindowBase>();
        private readonly HashSet<Keys> _keysDown = new HashSet<Keys>();
        private Color _modalFrameColor = Color.Black;

        public ScreenManager(DisplayContainer root)
        {
            root.addChild(_screenLayer);
            root.addChild(_dialogLayer);
            dialogs = _dialogs.AsReadOnly();
            Stage.enterFrameEvent += dispatchKeyboard;
        }

        public WindowBase currentScreen { get; private set; }

        public WindowBase activeWindow { get; private set; }

        /// <summary>
        /// In show order, the top dialog last.
        /// </summary>
        public ReadOnlyCollection<WindowBase> dialogs { get; private set; }

        public bool dialogExists
        {
            get { return _dialogs.Count > 0; }
        }

        public bool screenExists
        {
            get { return currentScreen != null; }
        }

        /// <summary>
        /// Tint of UI.modalFrame, which is kept right below the top dialog when it is set.
        /// </summary>
        public Color modalFrameColor
        {
            get { return _modalFrameColor; }
            set
            {
                _modalFrameColor = value;
                updateModalFrame();
            }
        }

        /// <summary>
        /// The old screen is removed before the new one is added, so the two never coexist.
        /// </summary>
        public void changeScreen(WindowBase screen)
        {
            UI.dispatchScreenChanging(screen);
            removeScreen();

            currentScreen = screen;
            _screenLayer.addChild(screen);
            screen.dispatchAdded();
            UI.dispatchWindowAdded(screen);
            activateTopWindow();

            UI.dispatchScreenChanged(screen);
        }

        public void removeScreen()
        {
            WindowBase screen = currentScreen;
            if (screen == null)
            {
                return;
            }
            currentScreen = null;
            detachWindow(screen);
        }

        /// <summary>
        /// Shows the dialog centred in UI.bounds.
        /// </summary>
        public void showDialog(WindowBase window)
        {
            Rectangle bounds = UI.bounds;
            showDialog(window, new Vector2(bounds.Center.X, bounds.Center.Y) - window.size * 0.5f);
        }

        public void showDialog(WindowBase window, Vector2 position)
        {
            setActiveWindow(null);

            window.position = position;
            _dialogs.Add(window);
            _dialogLayer.addChild(window);
            updateModalFrame();
            window.dispatchAdded();
            UI.dispatchWindowAdded(window);
            activateTopWindow();
        }

        public void hideDialog()
        {
            if (_dialogs.Count > 0)
            {
                hideDialog(_dialogs[_dialogs.Count - 1]);
            }
        }

        public void hideDialog(WindowBase window)
        {
            if (_dialogs.Remove(window))
            {
                detachWindow(window);
                activateTopWindow();
            }
        }

        public void hideAllDialogs()
        {
            while (_dialogs.Count > 0)
            {
                WindowBase window = _dialogs[_dialogs.Count - 1];
                _dialogs.Remove(window);
                detachWindow(window);
            }
            activateTopWindow();
        }

        /// <summary>
        /// A dialog is moved to the top of the stack first.
        /// </summary>
        public void activateWindow(WindowBase window)
        {
            if (_dialogs.Remove(window))
            {
                _dialogs.Add(window);
                _dialogLayer.setChildIndex(window, _dialogLayer.numChildren);
                updateModalFrame();
            }
            setActiveWindow(window);
        }

        public void deactivateWindow(WindowBase window)
        {
            if (window == activeWindow)
            {
                setActiveWindow(null);
            }
        }

        /// <summary>
        /// The screen first, then the dialogs from the bottom; windows may change while it runs.
        /// </summary>
        public void forEachWindow(Action<WindowBase> action)
        {
            List<WindowBase> windows = new List<WindowBase>(_dialogs);
            if (currentScreen != null)
            {
                windows.Insert(0, currentScreen);
            }
            windows.ForEach(action);
        }

        private void detachWindow(WindowBase window)
        {
            if (window == activeWindow)
            {
                setActiveWindow(null);
            }
            window.detachFromContainer();
            updateModalFrame();
            window.dispatchRemoved();
            UI.dispatchWindowRemoved(window);
        }

        /// <summary>
        /// Activates the top dialog, or the screen when no dialog is shown, unless a window is
        /// active already.
        /// </summary>
        private void activateTopWindow()
        {
            if (activeWindow == null)
            {
                setActiveWindow(_dialogs.Count > 0 ? _dialogs[_dialogs.Count - 1] : currentScreen);
            }
        }

        private void setActiveWindow(WindowBase window)
        {
            if (window == activeWindow)
            {
                return;
            }
            WindowBase previous = activeWindow;
            activeWindow = window;
            if (previous != null)
            {
                previous.setActive(false);
            }
            if (window != null)
            {
                window.setActive(true);
            }
        }

        private void updateModalFrame()
        {
            Sprite frame = UI.modalFrame;
            if (frame == null)
            {
                return;
            }
            frame.detachFromContainer();
            if (_dialogs.Count > 0)
            {
                frame.color = _modalFrameColor;
                _dialogLayer.addChildBefore(_dialogs[_dialogs.Count - 1], frame);
            }
        }

        /// <summary>
        /// Raises the active window's keyboardEvent on each frame in which a key goes down, while
        /// that window takes input.
        /// </summary>
        private void dispatchKeyboard()
        {
            bool keyWentDown = false;
            foreach (Keys key in _allKeys)
            {
                if (Stage.input.isKeyDown(key))
                {
                    keyWentDown |= _keysDown.Add(key);
                }
                else
                {
                    _keysDown.Remove(key);
                }
            }
            if (keyWentDown && activeWindow != null && activeWindow.enabled)
            {
                activeWindow.dispatchKeyboard();
            }
        }
    }
}
