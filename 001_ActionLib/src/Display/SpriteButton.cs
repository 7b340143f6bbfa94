/*
 * Turns a sprite into a button. Its hit area is its own internal bounds, and each of the three
 * IButton callbacks raises the matching event through EventUtil.dispatch, passing the button
 * itself.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// Sprite that takes touches over its image and reports press, release and leave.
    /// </summary>
    public class SpriteButton : Sprite, IButton
    {
        public event Action<SpriteButton> pressEvent;
        public event Action<SpriteButton> releaseEvent;
        public event Action<SpriteButton> leaveEvent;

        public SpriteButton(SpriteResource resource)
            : base(resource)
        {
        }

        public SpriteButton(DisplayContainer parent, SpriteResource resource)
            : base(resource)
        {
            // The parent is set after the base constructor has run, so the sprite is fully built
            // before it joins the container.
            this.parent = parent;
        }

        public Rectangle hitArea
        {
            get { return internalBounds; }
        }

        public void onButtonPress()
        {
            EventUtil.dispatch(pressEvent, this);
        }

        public void onButtonRelease()
        {
            EventUtil.dispatch(releaseEvent, this);
        }

        public void onButtonLeave()
        {
            EventUtil.dispatch(leaveEvent, this);
        }
    }
}
