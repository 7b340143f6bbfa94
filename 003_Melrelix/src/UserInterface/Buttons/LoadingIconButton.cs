/*
 * An icon button variant whose spinner takes the icon's place while loading. Start and stop only
 * swap visibility, and isLoading reads the spinner's visible flag.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Engine.Resources;
using Melrelix.Bundles;

namespace Melrelix.UserInterface.Buttons
{
    public class LoadingIconButton : MelrelixIconButton
    {
        private Sprite _loading;

        public LoadingIconButton(SpriteResource buttonRes, SpriteResource iconRes) : base(buttonRes, iconRes)
        {
            this.initLoading();
            this.enterFrameEvent += this.onFrameEnter;
        }

        public bool isLoading
        {
            get { return _loading.visible; }
        }

        private void initLoading()
        {
            _loading = new Sprite(CommonBundle.loading_little);
            // The position is half the difference between the control and icon sizes, minus
            // GeomUtil.posVector of the icon's internal bounds. For example, with size 100x100,
            // icon 40x40 and a vector of (-20,-20), the spinner lands at (30,30) minus (-20,-20),
            // which is (50,50).
            _loading.position = 0.5f * (size - icon.size) - GeomUtil.posVector(icon.internalBounds);
            _loading.setAnchorAtCenter();
            _loading.visible = false;
            this.addChild(_loading);
        }

        private void onFrameEnter()
        {
            _loading.rotation += 0.1f;
        }

        public void startLoading()
        {
            icon.visible = false;
            _loading.visible = true;
        }

        public void stopLoading()
        {
            icon.visible = true;
            _loading.visible = false;
        }
    }
}
