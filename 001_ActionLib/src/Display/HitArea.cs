using System;
using ActionLib.Common.Utils;
using Microsoft.Xna.Framework;

namespace ActionLib.Display
{
    /// <summary>
    /// Invisible area (0..size) that takes every touch on it and reports releases.
    /// </summary>
    public class HitArea : DisplayObject, IButton
    {
        public event Action<HitArea> releaseEvent;

        public Rectangle hitArea
        {
            get { return internalBounds; }
        }

        public void onButtonPress()
        {
        }

        public void onButtonRelease()
        {
            EventUtil.dispatch(releaseEvent, this);
        }

        public void onButtonLeave()
        {
        }
    }
}
