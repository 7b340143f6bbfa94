/*
 * A button made of a background sprite, which sets the control's size, with an icon sprite
 * centered on top. The IButton press, release and leave calls switch both sprites between frames
 * and raise matching events. Clicks go through UIUtil.setClickHandler and fire clickAction only
 * while clickEnabled is true. Disabling uses a third background frame if there is one and
 * otherwise falls back to half opacity.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using Melrelix.Abstracts;
using Melrelix.Utils;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.UserInterface.Buttons
{
    public class MelrelixIconButton : AppControl, IButton
    {
        private Rectangle? _hitArea;

        #region Events

        public event Action<MelrelixIconButton> pressEvent;
        public event Action<MelrelixIconButton> releaseEvent;
        public event Action<MelrelixIconButton> leaveEvent;

        #endregion
        #region Public properties

        public Action clickAction;
        public bool clickEnabled;

        #endregion
        
        #region Components

        public Sprite button { get; private set; }
        public Sprite icon { get; private set; }

        #endregion

        public MelrelixIconButton(SpriteResource buttonRes, SpriteResource iconRes)
        {
            clickEnabled = true;
            
            // create button
            button = new Sprite(buttonRes);
            this.addChild(button);
            // The control takes its size from the background sprite, and later positioning depends
            // on it, such as the icon center and the spinner offset in LoadingIconButton.
            this.size = button.size;
            
            // create icon
            icon = new Sprite(iconRes);
            this.addChild(icon);
            this.setIconAtCenter();
            
            // set event handling
            UIUtil.setClickHandler(this, () =>
            {
                // clickEnabled gates only clickAction; the press and release frames and events
                // still occur.
                if (clickEnabled) EventUtil.dispatch(clickAction);
            });
        }

        public MelrelixIconButton(DisplayContainer parent, SpriteResource buttonRes, SpriteResource iconRes)
            : this(buttonRes, iconRes)
        {
            this.parent = parent;
        }

        public Rectangle hitArea
        {
            // Without an explicit hit area, the internal bounds are used. The setter takes a
            // non-nullable Rectangle, so once an override is assigned it cannot be cleared back to
            // the fallback.
            get { return _hitArea ?? internalBounds; }
            set { _hitArea = value; }
        }

        private void setIconAtCenter()
        {
            var iconPos = 0.5f * button.size;

            icon.position = iconPos;
        }

        #region Interface IButton

        public void onButtonPress()
        {
            this.setPressedState();
            EventUtil.dispatch(pressEvent, this);
        }

        public void onButtonRelease()
        {
            this.setReleasedState();
            EventUtil.dispatch(releaseEvent, this);
        }

        public void onButtonLeave()
        {
            this.setReleasedState();
            EventUtil.dispatch(leaveEvent, this);
        }

        private void setPressedState()
        {
            // A sprite with a single frame stays on frame 0 when pressed; any other shows frame 1.
            button.currentFrame = button.totalFrames <= 1 ? 0 : 1;
            icon.currentFrame = icon.totalFrames <= 1 ? 0 : 1;
        }

        private void setReleasedState()
        {
            button.currentFrame = 0;
            icon.currentFrame = 0;
        }
        #endregion
        #region Overrides

        protected override void onEnabledChange()
        {
            base.onEnabledChange();

            if (enabled)
            {
                // Re-enabling undoes whichever disabled look was applied: frame 2 goes back to
                // frame 0, or else alpha returns from 0.5 to 1.
                if (button.currentFrame == 2)
                {
                    button.currentFrame = 0;
                }
                else
                {
                    alpha = 1;
                }
            }
            else
            {
                // check if button has a disabled frame (3rd frame)
                if (button.totalFrames > 2)
                {
                    button.currentFrame = 2;
                }
                else
                {
                    button.currentFrame = 0;
                    alpha = 0.5f;
                }
            }
        }
        #endregion
    }
}
