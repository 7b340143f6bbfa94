/*
 * Extends BuyButton with a spinner that replaces the price label while loading. isLoading reads
 * the spinner's visibility, so no separate flag is kept.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using Melrelix.Bundles;
using Melrelix.Data;

namespace Melrelix.UserInterface.Buttons
{
    /// <summary>
    /// BuyButton with 'loading' state
    /// </summary>
    class LoadingBuyButton : BuyButton
    {
        private Sprite _loading;

        public LoadingBuyButton(StuffData data) : base(data)
        {
            this.initLoading();
            // The spinner's rotation grows by 0.1 every frame, whether or not it is visible.
            this.enterFrameEvent += this.onFrameEnter;
        }

        public bool isLoading
        {
            get { return _loading.visible; }
        }

        private void initLoading()
        {
            _loading = new Sprite(CommonBundle.loading_little);
            _loading.position = V(0, 100);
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
            // Starting or stopping only swaps visibility; the buy button stays clickable unless
            // active is set to false.
            priceLabel.visible = false;
            _loading.visible = true;
        }

        public void stopLoading()
        {
            priceLabel.visible = true;
            _loading.visible = false;
        }
    }
}
