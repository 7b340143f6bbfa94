/*
 * Announces a newly unlocked pack with a headline, a tilted paper icon for
 * appData.justUnlockedPack, and an OK button. Both the OK button and the back button end in the
 * success action, so the caller's continuation runs however the dialog is closed. construct stacks
 * the parts top to bottom using a running posY, then sizes the background from the bottom of the
 * button.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;
using System;
using Melrelix.Data;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Dialogs
{

    #region Class NextPackUnlockedDialog

    class NextPackUnlockedDialog : AppDialogBase
    {

        /// <summary>
        /// Both exits call this with no null check, so callers must pass a non-null action.
        /// </summary>
        private Action _successAction;

        #region Constructor

        public NextPackUnlockedDialog(Action successAction)
        {
            _successAction = successAction;
            construct();
        }

        #endregion

        // override

        protected override void onBackButton()
        {
            // Here the base back handling runs before the success action.
            base.onBackButton();
            _successAction();
        }

        // private

        private void construct()
        {
            float posY = 40f;
            TextField messageTF = new TextField(AppFont.FONT_45)
            {
                position    = V(0, posY)
              , text        = messages.nextPackUnlockedDialogMsg
              , hAlignment  = HAlign.CENTER
              , vAlignment  = VAlign.TOP
              , lineWidth   = 370
              , shadowColor = FontColor.BLUE_SHADOW
              , shadowOffset = V(4, 4)
              , color       = FontColor.YELLOW
            };
            

            // Read during construction, so the unlocked pack must already be set when the dialog
            // is created; its paperIcon is drawn over the paper.
            PackData packData   = appData.justUnlockedPack;
            
            DisplayContainer container = new DisplayContainer();

            // The same paper sprite, tinted black at 20% alpha and shifted 10 px right and down,
            // acts as a drop shadow; it is added first so it sits beneath the paper.
            Sprite paperShadow = new Sprite(PackIconsBundle.paper_pack)
            {
                color       = new Color(0, 0, 0)
              , alpha       = 0.2f
              , position    = V(10, 10)
              , parent      = container
            };
            Sprite paper = new Sprite(PackIconsBundle.paper_pack)
            {
                parent      = container
            };

            Sprite paperIcon = new Sprite(packData.paperIcon)
            {
                  parent    = container
            };

            // Moves posY to the container's centre. For example, a 90 px message and a 200 px
            // paper give 40 + 90 + 30 + 100 = 260.
            posY += messageTF.textHeight + 30 + paper.height * 0.5f;
            container.position = V(0, posY);
            // Rotating the container tilts the shadow, paper and icon together by 0.2 radians.
            container.rotation = 0.2f;
            posY += container.height * 0.5f + 10;

            var btn = new MelrelixIconButton(this, CommonBundle.button_back, CommonBundle.icon_ok)
            {
                clickAction = delegate ()
                {
                    hide();
                    _successAction();
                }
                , scaleXY = Location.LocConstants.UI_BUTTONS_SCALE
            };
            // Centres the button by half its scaled width and places it 20 px below posY.
            btn.position = V(-btn.width * Location.LocConstants.UI_BUTTONS_SCALE * 0.5f, posY + 20);

            // The height ends 20 px below the button.
            size = V(450, btn.y + btn.height + 20);

            Slice9Panel bg = new Slice9Panel(CommonBundle.blue_panel_bg)
            {
                size        = size
              , position    = V(-size.X * 0.5, 0)
              , parent      = this
            };
            messageTF.parent    = this;
            container.parent    = this;
            btn.parent          = this;
        }

    }

    #endregion

}
