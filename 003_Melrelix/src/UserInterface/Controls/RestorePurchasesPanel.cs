/*
 * Builds a dark nine-slice panel holding a left-aligned restore-purchases label and a loading icon
 * button to its right, and sizes the panel from the measured text width; the button is exposed
 * through restoreButton.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.UserInterface.Buttons;

namespace Melrelix.UserInterface.Controls
{
	internal class RestorePurchasesPanel : AppControl
	{
		private LoadingIconButton _restoreButton;

		public RestorePurchasesPanel()
		{
			construct();
		}

		public LoadingIconButton restoreButton
		{
			get { return _restoreButton; }
		}

		private void construct()
		{
			var panelBackground = new Slice9Panel(CommonBundle.black_panel_bg);
			panelBackground.parent = this;

			_restoreButton = new LoadingIconButton(CommonBundle.button_back, CommonBundle.icon_restore_purchases);
			_restoreButton.parent = this;

			var restoreLabel = new TextLabel(AppFont.FONT_35);
			restoreLabel.parent = this;
			restoreLabel.text = messages.restorePurchases;
			restoreLabel.hAlignment = HAlign.LEFT;
			restoreLabel.vAlignment = VAlign.CENTER;

			// Width is the text width plus 220, which covers the 24 left padding, the 20 gap, the
			// button and a margin; text 300 wide gives a panel 520 wide with the button at x 344.
			panelBackground.size = V(restoreLabel.textWidth + 220f, CommonBundle.black_panel_bg.height * 2);
			restoreLabel.position = V(24f, panelBackground.size.Y*0.5f - 3);
			// The button is centred vertically in the panel.
			_restoreButton.position = V(restoreLabel.position.X + restoreLabel.textWidth + 20f, (panelBackground.size.Y - restoreButton.height) * 0.5f);
		}
	}
}
