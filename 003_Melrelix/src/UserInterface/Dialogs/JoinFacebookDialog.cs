/*
 * Shows a prompt with a message and two stacked text buttons. The chosen answer is logged to app
 * analytics, then the dialog hides and runs the matching callback. construct derives the layout
 * from measured text: the message height decides where the buttons go, the labels decide a shared
 * button width, and the lower button fixes the final panel height. All children are attached at
 * the end, with the background first.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;
using System;

namespace Melrelix.UserInterface.Dialogs
{

    #region Class JoinFacebookDialog

    class JoinFacebookDialog : AppDialogBase
    {

        private readonly Action _confirmAction;
        /// <summary>
        /// Optional; when null, "later" only closes the dialog.
        /// </summary>
        private readonly Action _cancelAction;

        #region Constructor

        public JoinFacebookDialog(Action confirmAction, Action cancelAction = null)
        {
            _confirmAction  = confirmAction;
            _cancelAction   = cancelAction;
            construct();
        }

        #endregion

        // private

        private void construct()
        {
            TextField messageTF = new TextField(AppFont.FONT_35)
            {
                position    = V(0, 30)
              , text        = messages.joinFacebookMsg
              , hAlignment  = HAlign.CENTER
              , vAlignment  = VAlign.TOP
              , lineWidth   = 370
              , shadowColor = FontColor.BLUE_SHADOW
              , shadowOffset = V(2, 2)
            };

            // Provisional height; it is replaced once the buttons are placed.
            size = V(450, messageTF.y + messageTF.textHeight + 120);

            McWoolTextBtn btnJoin = new McWoolTextBtn
            {
                clickAction = button =>
                {
                    app.analytics.logEvent("Join Facebook", "join");
                    hide();
                    _confirmAction();
                }
            };

            McWoolTextBtn btnLater = new McWoolTextBtn
            {
                clickAction = button =>
                {
                    app.analytics.logEvent("Join Facebook", "later");
                    hide();
                    if (_cancelAction != null)
                        _cancelAction();
                }
            };

            // Labels are set before sizing, so the text widths read below belong to the real
            // labels.
            btnLater.text = messages.later;
            btnJoin.text  = messages.join;

            // Each button is its label width plus 35 px of padding, but never narrower than its
            // current width. btnLater takes btnJoin's height, so both buttons match.
            btnJoin.size = V(Math.Max(btnJoin.textField.textWidth + 35, btnJoin.width), btnJoin.height);
            btnLater.size = V(Math.Max(btnLater.textField.textWidth + 35, btnLater.width), btnJoin.height);

            // Both buttons then take the wider of the two widths; for example, 180 and 240 give
            // 240 each.
            float maxWidth = Math.Max(btnLater.width, btnJoin.width);
            btnLater.width = maxWidth;
            btnJoin.width  = maxWidth;
            // Panel width is the shared button width plus a 30 px margin, or the 450 base if that
            // is larger. For example, 240 + 30 = 270 stays at 450, while 500 gives 530.
            maxWidth = Math.Max(btnLater.width + 30, btnJoin.width + 30);
            maxWidth = Math.Max(maxWidth, size.X);
            
            size = V(maxWidth, size.Y);

            // "Later" sits 20 px below the message and "join" 20 px below "later", each centred by
            // shifting left half its width.
            btnLater.position   = V(-btnLater.width * 0.5, messageTF.y + messageTF.textHeight + 20);
            btnJoin.position    = V(-btnJoin.width * 0.5, btnLater.y + btnLater.height + 20);

            // The final height ends 30 px below the join button.
            size                = V(maxWidth, btnJoin.y + btnJoin.height + 30);

            Slice9Panel bg = new Slice9Panel(CommonBundle.blue_panel_bg)
            {
                  size      = size
                , position  = V(-size.X * 0.5, 0)
                , parent    = this
            };
            messageTF.parent    = this;
            btnLater.parent     = this;
            btnJoin.parent      = this;
        }

        /// <summary>
        /// Matches the inline join delegate in construct: it logs, hides, then runs the confirm
        /// action.
        /// </summary>
        private void onJoinClick(ButtonBase button)
        {
            app.analytics.logEvent("Join Facebook", "join");
            hide();
            _confirmAction();
        }

        private void onLaterClick(ButtonBase button)
        {
            app.analytics.logEvent("Join Facebook", "later");
            hide();
            if (_cancelAction != null)
                _cancelAction();
        }

    }

    #endregion

}
