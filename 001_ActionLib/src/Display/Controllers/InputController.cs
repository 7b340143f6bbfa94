using System;
using ActionLib.Common.Utils;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace ActionLib.Display.Controllers
{
    /// <summary>
    /// Keyboard and touch state of the current frame. The primary pointer (the first touch, or
    /// the left mouse button where there is no touch screen) goes to the topmost button under
    /// it, then raises pressEvent and releaseEvent. Positions are in device pixels.
    /// </summary>
    public class InputController
    {
        private const int MOUSE_TOUCH_ID = -2;

        private KeyboardState _keyboard;
        private bool _mouseDown;
        private int _primaryId = -1;

        public event Action pressEvent;
        public event Action releaseEvent;

        internal InputController()
        {
            TouchPanel.EnableMouseTouchPoint = true;
        }

        /// <summary>
        /// The primary pointer: the mouse, or the primary touch while there is one.
        /// </summary>
        public Vector2 cursorPosition { get; private set; }

        public TouchCollection touchStates { get; private set; }

        /// <summary>
        /// Keys.Back is the Android back key, which Backspace and Escape stand for on a desktop.
        /// </summary>
        public bool isKeyDown(Keys key)
        {
            return _keyboard.IsKeyDown(key) || (key == Keys.Back && _keyboard.IsKeyDown(Keys.Escape));
        }

        /// <summary>
        /// Takes the keyboard state of one frame in place of the one read at its start.
        /// </summary>
        public void process(KeyboardState keyboard)
        {
            _keyboard = keyboard;
        }

        internal void update()
        {
            _keyboard = Keyboard.GetState();
            TouchCollection touches = TouchPanel.GetState();
            if (touches.Count == 0)
            {
                touches = mouseTouches();
            }
            process(touches);
        }

        /// <summary>
        /// Touches made from the left mouse button, which DesktopGL does not turn into touches.
        /// </summary>
        private TouchCollection mouseTouches()
        {
            MouseState mouse = Mouse.GetState();
            bool down = mouse.LeftButton == ButtonState.Pressed;
            Vector2 position = new Vector2(mouse.X, mouse.Y);
            cursorPosition = position;
            TouchLocationState state = down ? (_mouseDown ? TouchLocationState.Moved : TouchLocationState.Pressed)
                                            : (_mouseDown ? TouchLocationState.Released : TouchLocationState.Invalid);
            _mouseDown = down;
            return state == TouchLocationState.Invalid
                ? new TouchCollection(new TouchLocation[0])
                : new TouchCollection(new[] { new TouchLocation(MOUSE_TOUCH_ID, state, position) });
        }

        /// <summary>
        /// Takes the touches of one frame: a press of the primary pointer goes to the topmost
        /// enabled, visible button under it (Stage.pressedButton) before pressEvent; moving off
        /// that button leaves it; a release over it releases it, then releaseEvent follows.
        /// </summary>
        public void process(TouchCollection touches)
        {
            touchStates = touches;
            foreach (TouchLocation touch in touches)
            {
                if (_primaryId == -1 && touch.State == TouchLocationState.Pressed)
                {
                    _primaryId = touch.Id;
                }
                if (touch.Id != _primaryId)
                {
                    continue;
                }
                cursorPosition = touch.Position;
                if (touch.State == TouchLocationState.Pressed)
                {
                    Stage.pressedButton = Stage.root.hitTest(touch.Position);
                    if (Stage.pressedButton != null)
                    {
                        Stage.pressedButton.onButtonPress();
                    }
                    EventUtil.dispatch(pressEvent);
                }
                else if (touch.State == TouchLocationState.Moved)
                {
                    if (Stage.pressedButton != null && !isOver(Stage.pressedButton, touch.Position))
                    {
                        leaveButton();
                    }
                }
                else if (touch.State == TouchLocationState.Released)
                {
                    _primaryId = -1;
                    if (Stage.pressedButton != null)
                    {
                        if (isOver(Stage.pressedButton, touch.Position))
                        {
                            IButton button = Stage.pressedButton;
                            Stage.pressedButton = null;
                            button.onButtonRelease();
                        }
                        else
                        {
                            leaveButton();
                        }
                    }
                    EventUtil.dispatch(releaseEvent);
                }
            }
        }

        private static bool isOver(IButton button, Vector2 position)
        {
            return ((DisplayObject)button).isOnStage && Stage.root.hitTest(position) == button;
        }

        private static void leaveButton()
        {
            IButton button = Stage.pressedButton;
            Stage.pressedButton = null;
            // A button taken off the stage while pressed (its dialog closed) hears no more.
            if (((DisplayObject)button).isOnStage)
            {
                button.onButtonLeave();
            }
        }
    }
}
