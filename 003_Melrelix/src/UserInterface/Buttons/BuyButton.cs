/*
 * A shop control that shows a price label and a red buy button sized to fit that price. Setting
 * price rebuilds the layout. refresh copies the localized price that PurchasesService writes into
 * StuffData. A click raises clickAction with this button.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using System;

namespace Melrelix.UserInterface.Buttons
{
    internal class BuyButton : AppControl
    {
        private readonly StuffData _data;

        public event Action<BuyButton> clickAction;

        private ThreePieceButton _button;
        private TextLabel _priceLabel;

        private string _price;
        private bool _active;

        public BuyButton(StuffData data)
        {
            this._data = data;
            // construct runs before any price is set, so the label first shows an unset _price.
            this.construct();
        }

        public bool active
        {
            get { return _active; }
            set
            {
                _active = value;
                // An inactive button dims both the label and the button to 20% opacity and stops
                // the button from accepting clicks.
                _priceLabel.alpha = !_active ? 0.2f : 1f;
                _button.enabled = value;
                _button.alpha = !_active ? 0.2f : 1f;
            }
        }

        public string price
        {
            get { return _price; }
            set
            {
                if (_price != value)
                {
                    _price = value;
                    this.validateLayout();
                }
            }
        }

        public StuffData data
        {
            get { return _data; }
        }

        public TextLabel priceLabel
        {
            get { return _priceLabel; }
        }

        private void construct()
        {
            _button = new ThreePieceButton(CommonBundle.btn_buy_red, CommonBundle.btn_buy_red_down);
            _button.parent = this;
            _button.size = V(150, 0);
            _button.position = V(-_button.size.X * 0.5, 70);
            _button.clickAction = this.dispatchBuyEvent;

            _priceLabel = new TextLabel(AppFont.FONT_35);
            _priceLabel.position = V(0, 65 + _button.size.Y * 0.5f);
            _priceLabel.color = FontColor.SHOP_YELLOW;
            _priceLabel.hAlignment = HAlign.CENTER;
            _priceLabel.vAlignment = VAlign.MIDDLE;
            _priceLabel.parent = this;

            this.validateLayout();
        }

        protected void validateLayout()
        {
            _priceLabel.text = _price;

            // Width follows the text. For example, a 60-pixel price gives a width of 100; the
            // button is stretched to that size and shifted left by half, to x = -50, so it stays
            // centered on this control's origin at y 70.
            this.size = V(_priceLabel.textWidth + 40, _button.height);

            _button.size = this.size;
            _button.position = V(-_button.size.X * 0.5, 70);
        }

        public void refresh()
        {
            // Until handleProductInfo has filled localizedPrice, this copies whatever value the
            // entry already holds.
            price = _data.localizedPrice;
        }

        #region Event handlers

        private void dispatchBuyEvent()
        {
            EventUtil.dispatch(clickAction, this);
        }
        #endregion
    }
}
