using ActionLib.Display;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Input
{
    /// <summary>
    /// Feeds the location input once per engine frame from the real touch screen. A touch that
    /// began on a button of the screen is left to the button.
    /// </summary>
    public class LocInputWrapper : LocController
    {
        /// <summary>
        /// Engine frames since the location was created; recording and playback count the same way.
        /// </summary>
        protected int frame;

        private bool _touchDown;
        private bool _buttonTouch;

        protected override void onInitialize()
        {
            isUpdatable = true;
        }

        protected override void onUpdate()
        {
            loc.input.applyState(readState());
            frame++;
        }

        protected virtual LocInputState? readState()
        {
            var touches = Stage.input.touchStates;
            if (touches.Count == 0 || touches[0].State == TouchLocationState.Released || touches[0].State == TouchLocationState.Invalid)
            {
                _touchDown = false;
                return null;
            }

            TouchLocation touch = touches[0];
            if (!_touchDown)
            {
                _touchDown = true;
                _buttonTouch = Stage.pressedButton != null;
            }

            if (_buttonTouch)
            {
                return null;
            }

            return new LocInputState { frame = frame, id = touch.Id, touchPosition = loc.globalToLocal(touch.Position) };
        }
    }
}
