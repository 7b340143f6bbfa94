namespace Melrelix.Location.Tips {
	using ActionLib.Display;
	using ActionLib.Display.Utils;
	using ActionLib.Motion;
	
	internal partial class TipsController {
		/// <summary>
		/// Fades the hint in and plays it, while it has been shown fewer than MAX_SHOW_COUNT times.
		/// </summary>
		private void showTip() {
			if (_currentTip.showCount >= LocationTips.MAX_SHOW_COUNT)
				return;
			
			_currentTip.showCount++;
			TweenUtil.removeSelfTweens(_tipMovie);
			TweenUtil.tweenSelf(_tipMovie, 400)
				.add(DisplayObject.ALPHA, 1f);
			AnimationUtil.play(_tipMovie);
		}
	}
}
