/*
 * Builds a black panel with a key-icon button near its right edge and an unlock-all label centred
 * in the space to its left.
 */
namespace Melrelix.UserInterface.LevelsPack {
	using ActionLib.Display;
	using ActionLib.UserInterface.Controls;

	using Melrelix.Abstracts;
	using Melrelix.Bundles;
	using Melrelix.Location;
	using Melrelix.UserInterface.Buttons;

	using Microsoft.Xna.Framework.Input;

	internal class UnlockAllPanel : AppControl {

		public UnlockAllPanel () {
			construct();
		}

		private void construct () {
			Slice9Panel panel_bg = new Slice9Panel(CommonBundle.black_panel_bg);
			panel_bg.size = V(450, CommonBundle.black_panel_bg.height * 2);
			panel_bg.parent = this;

			MelrelixIconButton button = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_key);
			button.parent = this;
			button.scaleXY = LocConstants.UI_BUTTONS_SCALE;
			// Sits 60 units in from the panel's right edge and is centred vertically, both from
			// the button's local bounds.
			button.position = V(panel_bg.size.X - button.getLocalBounds().Width - 60, (panel_bg.size.Y -  button.getLocalBounds().Height) * 0.5f);
			
			TextLabel label = new TextLabel(AppFont.FONT_35);
			label.parent = this;
			label.text = messages.unlockAll;
			// With centre alignment, x is the midpoint between the panel's left edge and a point
			// 20 units before the button.
			label.position = V((button.position.X - 20) * 0.5f, (panel_bg.size.Y - label.textHeight) * 0.5f);
            label.hAlignment = HAlign.CENTER;
        }
	}
}
