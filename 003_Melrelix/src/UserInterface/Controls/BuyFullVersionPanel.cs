/*
 * Builds a panel offering the full version. It has a message text on the left and a basket button
 * on the right, framed by a nine-slice background, with a looping shine animation centred on the
 * button. Pressing the button opens the capture dialog, which then navigates to the full version
 * for the given location.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.UserInterface.Controls;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Location;
using Melrelix.UserInterface.Buttons;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
	internal class BuyFullVersionPanel : AppControl
	{
		private readonly string _locationName;
		
		public BuyFullVersionPanel(string locationName)
		{
			_locationName = locationName;
			
			construct();
		}

		private void construct()
		{
			// A provisional height, twice the background tile height, used to centre the text
			// vertically before the final width is known.
			size = V(0, CommonBundle.black_panel_bg.height * 2);
			
			Slice9Panel bgPanel = new Slice9Panel(CommonBundle.black_panel_bg);
			MelrelixIconButton button = new MelrelixIconButton(CommonBundle.button_back, CommonBundle.icon_basket);
			button.scaleXY = LocConstants.UI_BUTTONS_SCALE;
			
			Rectangle buttonBounds = button.getLocalBounds();
			
			TextField textBuy = new TextField(AppFont.FONT_35);
			textBuy.hAlignment = HAlign.CENTER;
			textBuy.lineWidth = 270;
			textBuy.text = messages.buyFullVersion;
			// Worked example: a text 200 wide lands at x = 130.
			textBuy.position = V(30 + (0.5 * textBuy.textWidth), (this.size.Y - textBuy.textHeight) * 0.5 - 6);
			
			// The width is 20 padding + 270 text + 20 gap + button width + 10 right margin. A
			// 100-wide button gives 420.
			this.size = V(20 + textBuy.lineWidth + 20 + buttonBounds.Width + 10, CommonBundle.black_panel_bg.height * 2);
			
			// The button sits 10 px from the right edge and is centred vertically.
			button.position = V(this.size.X - buttonBounds.Width - 10, (this.size.Y - buttonBounds.Height) * 0.5);
			
			MovieClip anim = new MovieClip(CommonBundle.buy_button_shine_anim);
			anim.position = V(button.x + buttonBounds.Width * 0.5f, button.y + buttonBounds.Height * 0.5f);
			AnimationUtil.play(anim);
			
			button.clickAction = onBuyButton;
			
			bgPanel.size = this.size;
			
			// The shine animation is parented before the background, then the button, then the
			// text.
			anim.parent = this;
			bgPanel.parent = this;
			button.parent = this;
			textBuy.parent = this;
		}

		private void onBuyButton()
		{
			Navigation.showCaptureDialog(delegate ()
			{
				Navigation.gotoFullVersion(_locationName);
			}, null, Navigation.Transitions.QUICK);
		}
	}
}
