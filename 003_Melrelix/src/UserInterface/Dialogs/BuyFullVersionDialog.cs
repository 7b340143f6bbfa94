/*
 * Dialog asking whether to buy the full version, with a purchase panel and a close button.
 * Confirming hides the dialog and then runs the confirm action; closing hides it and runs the
 * optional cancel action.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Bundles;
using Melrelix.Location;
using Melrelix.UserInterface.Buttons;
using Melrelix.UserInterface.Controls;
using System;

namespace Melrelix.UserInterface.Dialogs {
    class BuyFullVersionDialog:AppDialogBase {
        private readonly Action _confirmAction;
        private readonly Action _cancelAction;

        public BuyFullVersionDialog(Action confirmAction,Action cancelAction = null) {
            _confirmAction = confirmAction;
            _cancelAction = cancelAction;
            construct();
        }

        private void construct() {
            var questionField = new TextField(AppFont.FONT_35);
            questionField.lineWidth = 400;
            questionField.position = V(0, 30);
            questionField.text = messages.buyFullVersionQuestion;
            questionField.hAlignment = HAlign.CENTER;
            questionField.vAlignment = VAlign.TOP;

            var priceAction = new Action(() => {
                                             hide();
                                             _confirmAction.Invoke();
            });

            var iapPanel = new BuyFullVersionPanelPacket("buy full version dialog",priceAction);
                // Layout runs top to bottom: the panel sits 250 below the question text, and the
                // dialog's height ends 70 below the panel.
                iapPanel.position = V(0, questionField.position.Y + questionField.textHeight + 250);
                size = V(550, iapPanel.y + 70);


            var bg = new Slice9Panel(CommonBundle.blue_panel_bg);
                bg.size = size;
                // Width is 550 and the backing is shifted left by half of it, so x 0 is the
                // horizontal center where the centered text and panel sit.
                bg.position = V(-275, 0);

            bg.parent = this;

            questionField.parent = this;
            iapPanel.parent = this;
            

            var backButton = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_no);
                backButton.clickAction = () => {
                    hide();
                    if (_cancelAction != null) _cancelAction.Invoke();
                };
                backButton.scaleXY = LocConstants.UI_BUTTONS_SCALE;
            // Places the scaled back button at the right edge, overhanging it by 15 pixels and
            // sitting 15 above the top.
            backButton.position = V(size.X * 0.5f - CommonBundle.button_back.width * LocConstants.UI_BUTTONS_SCALE + 15, -15);
        }

    }
}
