/*
 * Builds a centred invitation panel with a Facebook button and a wrapped message. It also covers
 * the whole panel with an invisible button, so a touch anywhere counts. Both routes record the
 * Facebook achievement, then open the capture dialog that leads to the Facebook page.
 */
using ActionLib.Display;
using ActionLib.UserInterface.Controls;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Utils;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
	internal class JoinUsFaceBookPanel : AppControl
	{
		private SpriteButton _hiddenButton;

		public JoinUsFaceBookPanel()
		{
			construct();
		}

		private void construct()
		{
			// The width is fixed at 450. The height is computed after the text is laid out.
			size = V(450, 0);
			Slice9Panel bgPanel = new Slice9Panel(CommonBundle.blue_panel_bg);
			bgPanel.size = size;
			
			SpriteButton button = new SpriteButton(CommonBundle.button_facebook);
			TextField textLocked = new TextField(AppFont.FONT_30);
			textLocked.text = messages.joinUsForUpdates;
			textLocked.hAlignment = HAlign.CENTER;
			// Leaves 150 px of the width for the icon and margins, giving a 300 px text line.
			textLocked.lineWidth = size.X - 150;
			textLocked.shadowColor = FontColor.BLUE_SHADOW;
			textLocked.shadowOffset = V(0, 4);
			
			// Worked example: text 70 high gives a 450 by 130 panel.
			bgPanel.size = V(this.size.X, 60 + textLocked.textHeight);
			size = bgPanel.size;
			
			// The panel's origin is its top centre, so children are offset by half the width.
			bgPanel.position = V(-size.X * 0.5f, 0);
			button.position = V(-size.X * 0.5f + 20, (size.Y - button.height) * 0.5f);
			textLocked.position = V(50, 30);
			
			// A fully transparent pixel stretched over the panel. It reacts on press rather than
			// on release.
			_hiddenButton = new SpriteButton(CommonBundle.pixel);
			_hiddenButton.color = new Color(100, 0, 0);
			_hiddenButton.position = V(-size.X * 0.5f, 0);
			_hiddenButton.size = size;
			_hiddenButton.alpha = 0;
			_hiddenButton.pressEvent += onHiddenButtonPress;
			
			bgPanel.parent = this;
			// Parented below the Facebook button and text, which are added after it.
			_hiddenButton.parent = this;
			button.parent = this;
			textLocked.parent = this;
			
			UIUtil.setClickHandler(button, onFaceBook);
		}

		private void onHiddenButtonPress(SpriteButton obj)
		{
			onFaceBook();
		}

		private void onFaceBook()
		{
			appData.achievements.touchFacebook();
			
			Navigation.showCaptureDialog(Navigation.gotoFaceBookPage, null, Navigation.Transitions.QUICK);
		}

		protected override void onEnabledChange()
		{
			base.onEnabledChange();
		}
	}
}
