/*
 * Lays out a buy-full-version prompt: a centred question whose bottom edge sits 50 px above the
 * origin, with a purchase panel placed at y 200 beneath it.
 */
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.UserInterface.Controls;

namespace Melrelix.UserInterface.LevelsPack
{

    #region Class FullVersionAdd

    class FullVersionAdd : AppControl
    {
        
        #region Constructor

        public FullVersionAdd()
        {
            construct();
        }

        #endregion

        // private

        private void construct()
        {
            TextField tf = new TextField(AppFont.FONT_35)
            {
                text        = messages.buyFullVersionQuestion
              , lineWidth   = 520
              , position    = V(0, -50)
              , hAlignment  = HAlign.CENTER
              , vAlignment  = VAlign.BOTTOM
            };

            BuyFullVersionPanelPacket buyPanel = new BuyFullVersionPanelPacket("tutorial level select screen", null)
            {
                  position = V(0, 200)
            };
            // Both children are built first and attached afterwards, the text before the panel.
            tf.parent = this;
            buyPanel.parent = this;
        }

    }

    #endregion
}
