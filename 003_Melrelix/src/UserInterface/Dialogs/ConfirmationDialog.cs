/*
 * Shows a caption, a wrapped message and two icon buttons, then passes the user's answer to
 * callbacks supplied by the caller. The constructor stores the texts and actions before
 * construct() builds the layout, so every field is already set when the text fields and click
 * delegates read it. The OK button always runs the confirm action. The no button and the back
 * button run the cancel action only when one was given.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;

namespace Melrelix.UserInterface.Dialogs
{

    #region Class ConfirmationDialog

    class ConfirmationDialog : AppDialogBase
    {

        private readonly string _caption;
        private readonly string _message;
        /// <summary>
        /// Required: the OK button calls it with no null check, so callers must pass a non-null
        /// action.
        /// </summary>
        private readonly System.Action _confirmAction;
        /// <summary>
        /// Optional; when null, cancelling just closes the dialog.
        /// </summary>
        private readonly System.Action _cancelAction;

        #region Constructor

        public ConfirmationDialog(string caption, string message, System.Action confirmAction, System.Action cancelAction = null)
        {
            _caption        = caption;
            _message        = message;
            _confirmAction  = confirmAction;
            _cancelAction   = cancelAction;
            construct();
        }

        #endregion

        // override

        protected override void onBackButton()
        {
            if (_cancelAction != null)
                _cancelAction();
            // The cancel callback runs first, then the base back handling.
            base.onBackButton();
        }

        // private

        private void construct()
        {
            TextField captionTF = new TextField(AppFont.FONT_70)
            {
                position    = V(0, 20)
              , hAlignment  = HAlign.CENTER
              , color       = FontColor.YELLOW
              , shadowColor = FontColor.BLUE_SHADOW
              , shadowOffset = V(0, 4)
              , text        = _caption
              , lineWidth   = 500
            };
            // Placed 20 px below the caption's measured text height, so a caption that wraps
            // inside its 500 px line width pushes the message down instead of overlapping it.
            TextField messageTF = new TextField(AppFont.FONT_35)
            {
                position    = V(0, captionTF.y + captionTF.textHeight + 20)
              , text        = _message
              , hAlignment  = HAlign.CENTER
              , vAlignment  = VAlign.TOP
              , lineWidth   = 400
            };
            // Height grows with the text. For example, a caption ending at y 100 (20 + 80) puts
            // the message at y 120; with 60 px of message text the height is 120 + 60 + 120 = 300,
            // leaving room for the buttons at size.Y - 100.
            size = V(550, messageTF.y + messageTF.textHeight + 120);
            // Built only once size is known, and attached before the texts. Its x of -275 is half
            // the 550 width, which centres the panel on the origin where the centred text fields
            // sit.
            Slice9Panel bg = new Slice9Panel(CommonBundle.blue_panel_bg)
            {
                  size      = size
                , position  = V(-275, 0)
                , parent    = this
            };
            captionTF.parent = this;
            messageTF.parent = this;

            MelrelixIconButton btn = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_ok)
            {
                clickAction = delegate ()
                {
                    // hide() runs before the callback, so anything the callback opens appears
                    // after this dialog is hidden.
                    hide();
                    _confirmAction();
                }
                , scaleXY   = Location.LocConstants.UI_BUTTONS_SCALE
                , position  = V(-110, size.Y - 100)
            };

            // x is 110 minus the scaled button width, which mirrors the OK button's left edge at
            // -110, so the two buttons sit symmetrically around the centre.
            btn = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_no)
            {
                clickAction = delegate()
                {
                    hide();
                    if (_cancelAction != null)
                        _cancelAction();
                }
              , scaleXY     = Location.LocConstants.UI_BUTTONS_SCALE
              , position    = V(110 - CommonBundle.button_back.width * Location.LocConstants.UI_BUTTONS_SCALE
                                , size.Y - 100)
            };

        }

    }

    #endregion

}
