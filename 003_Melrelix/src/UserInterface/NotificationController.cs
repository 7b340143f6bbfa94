using ActionLib.Display;
using ActionLib.Engine.Resources;
using ActionLib.Motion;
using ActionLib.UserInterface;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface {
	public class NotificationController {
		private AppControl _notificationContainer;
		private int _xSize;
		private int _xPos;
		private SpriteResource _bgRes = CommonBundle.black_panel_bg;

		public NotificationController () {
		}

		/// <summary>
		/// Shows the message on a black panel at the top of the current screen for 3 seconds; a new
		/// message replaces the one showing.
		/// </summary>
		public void showNotification(string msg) {
			// A detached AppControl drops its tweens, so the old hide cannot remove the new panel.
			detachContainer();
			_xSize = (int)(AppContext.appSize.X - 80);
			_xPos = 40;

			_notificationContainer = new AppControl();
			var bg = new Slice9Panel(_bgRes) { parent = _notificationContainer };
			var field = new TextField(_notificationContainer, AppFont.FONT_35) { lineWidth = _xSize - 60, hAlignment = HAlign.CENTER, color = FontColor.WHITE, text = msg };
			field.position = new Vector2(_xSize * 0.5f, 30);
			bg.size = new Vector2(_xSize, field.textHeight + 60);

			_notificationContainer.position = new Vector2(_xPos, 100);
			// Disabled, the panel lets touches through to the screen.
			_notificationContainer.enabled = false;
			_notificationContainer.alpha = 0;
			_notificationContainer.parent = UI.currentScreen;
			_notificationContainer.tweenSelf(300, DisplayObject.ALPHA, 1).tween(3000).tween(300).add(DisplayObject.ALPHA, 0).onComplete(detachContainer);
		}

		/// <summary>
		/// Detaching twice is harmless, because the reference is cleared after the first detach and
		/// null returns early.
		/// </summary>
		private void detachContainer() {
			if(_notificationContainer == null) {
				return;
			}
			
			_notificationContainer.detachFromContainer();
			_notificationContainer = null;
		}
	}
}
