/*
 * A toggle button whose icon frame mirrors a bool read through the getter. A click writes the
 * inverse through the setter and redraws. For example, true shows frame 1, and a click stores
 * false and shows frame 0.
 */
using ActionLib.Engine.Resources;
using Melrelix.Bundles;
using Melrelix.Utils;
using System;

namespace Melrelix.UserInterface.Buttons
{
    class MuteButton : MelrelixIconButton
    {
        private readonly Func<bool> _getter;
        private readonly Action<bool> _setter;

        public MuteButton(SpriteResource iconRes, Func<bool> getter, Action<bool> setter)
            : base(CommonBundle.button_back, iconRes)
        {
            this._getter = getter;
            this._setter = setter;

            this.refresh();
            this.setClickHandler(this.onClick);
        }

        private void refresh()
        {
            // The frame is always reread from the getter, so the icon shows whatever value the
            // setter actually stored.
            icon.currentFrame = !_getter() ? 0 : 1;
        }

        private void onClick()
        {
            _setter(!_getter());
            this.refresh();
        }
    }
}
