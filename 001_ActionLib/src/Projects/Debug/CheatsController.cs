using System;
using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.UserInterface;
using ActionLib.UserInterface.Controls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ActionLib.Projects.Debug
{
    /// <summary>
    /// A column of debug buttons over the UI plus hot keys. The subclass fills it in
    /// populateCheats, which runs again on refreshCheats and on every screen change.
    /// </summary>
    public abstract class CheatsController
    {
        private const float BUTTON_SPACING = 4;

        private readonly DisplayContainer _panel = new DisplayContainer();
        private readonly List<DebugButton> _buttons = new List<DebugButton>();
        private readonly List<KeyValuePair<Keys, Action>> _hotKeys = new List<KeyValuePair<Keys, Action>>();
        private HashSet<Keys> _keysDown = new HashSet<Keys>();
        private Vector2 _nextPos;

        /// <summary>
        /// Where the first button goes.
        /// </summary>
        protected Vector2 startPos;

        protected CheatsController()
        {
            _panel.parent = Stage.root;
            Stage.enterFrameEvent += checkHotKeys;
            UI.screenChangedEvent += onScreenChanged;
        }

        protected abstract void populateCheats();

        protected DebugButton addButton(string caption, Action action, Keys hotKey = Keys.None)
        {
            DebugButton button = new DebugButton(caption, action);
            button.position = _nextPos;
            button.parent = _panel;
            _buttons.Add(button);
            _nextPos.Y += button.height + BUTTON_SPACING;

            if (hotKey != Keys.None)
            {
                addHotKey(caption, hotKey, action);
            }
            return button;
        }

        /// <summary>
        /// The caption only names the key's job for the reader.
        /// </summary>
        protected void addHotKey(string caption, Keys key, Action action)
        {
            _hotKeys.Add(new KeyValuePair<Keys, Action>(key, action));
        }

        protected void refreshCheats()
        {
            _buttons.ForEach(button => button.detachFromContainer());
            _buttons.Clear();
            _hotKeys.Clear();
            _nextPos = startPos;
            populateCheats();
        }

        protected void toggleCheats()
        {
            _panel.visible = !_panel.visible;
        }

        private void onScreenChanged(WindowBase screen)
        {
            refreshCheats();
        }

        /// <summary>
        /// Runs the actions of the keys that went down this frame, after the scan, so an action may
        /// rebuild the cheats.
        /// </summary>
        private void checkHotKeys()
        {
            HashSet<Keys> keysDown = new HashSet<Keys>();
            List<Action> actions = new List<Action>();
            foreach (KeyValuePair<Keys, Action> hotKey in _hotKeys)
            {
                if (Stage.input.isKeyDown(hotKey.Key))
                {
                    keysDown.Add(hotKey.Key);
                    if (!_keysDown.Contains(hotKey.Key))
                    {
                        actions.Add(hotKey.Value);
                    }
                }
            }
            _keysDown = keysDown;
            actions.ForEach(action => action());
        }
    }
}
