using ActionLib.Display;
using ActionLib.Engine.Resources;
using Melrelix.Abstracts;
using Melrelix.Bundles;

namespace Melrelix.UserInterface {
	public class NotificationController {
		private AppControl _notificationContainer;
		private int _xSize;
		private int _xPos;
		private SpriteResource _bgRes = CommonBundle.black_panel_bg;

		public NotificationController () {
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
