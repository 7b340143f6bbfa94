/*
 * Shows the current level's tip, if one exists, and hides it once the player acts. onInitialize
 * creates the tip movie at alpha 0 and subscribes to sight, shoot and car-touch events. After the
 * delay completes, the tip is shown, and any of those events hides it. onDispose drops the
 * subscriptions.
 */
namespace Melrelix.Location.Tips {
	using Melrelix.Location.Abstracts;
	using ActionLib.Display;
	using ActionLib.Motion;
	using Melrelix.Location.Elements.Char;
	using ActionLib.Engine.Core;
	using Melrelix.Data;
	
	internal partial class TipsController : LocController {
		private LocationTips _currentTip;
		private MovieClip _tipMovie;
		private DelayActivity _delay = new DelayActivity(500);
		
		public TipsController() {
		}
		
		protected override void onInitialize() {
			// With no tip for this level and pack, nothing is subscribed or created and updates
			// stay off.
			_currentTip = LocationTips.getData(loc.levelNum, PackList.patchVersionPackNum(loc.packNum, loc.levelNum));
			if (_currentTip == null)
				return;
			
			if(loc.charPurple != null) {
				loc.charPurple.sightActivateEvent += onSightActivate;
			}
			
			if(loc.charRed != null) {
				loc.charRed.sightActivateEvent += onSightActivate;
			}
			
			loc.charShootEvent += onCharShoot;
			loc.carTouchEvent += onCarTouch;
			
			// Character sleep stays off while the hint is up and is turned back on when it hides.
			loc.charSleepEnabled = false;
			isUpdatable = true;
			
			createTip();
		}

		protected override void onDispose() {
			if(loc.charPurple != null) {
				loc.charPurple.sightActivateEvent -= onSightActivate;
			}
			
			if(loc.charRed != null) {
				loc.charRed.sightActivateEvent -= onSightActivate;
			}
			
			loc.charShootEvent -= onCharShoot;
			loc.carTouchEvent -= onCarTouch;
		}
		
		private void onCarTouch() {
			hideTip();
		}
		
		private void onCharShoot(CharEntity charEntity) {
			loc.charSleepEnabled = true;
			hideTip();
		}
		
		/// <summary>
		/// Sight turning on hides the tip, and turning off shows it again.
		/// </summary>
		private void onSightActivate(bool active) {
			if (active) {
				hideTip();
			} else {
				showTip();
			}
		}
		
		protected override void onUpdate() {
			// Shows the tip once after the delay, then stops further updates.
			if (_delay.complete) {
				showTip();
				isUpdatable = false;
			}
		}
		
		private void createTip() {
			_tipMovie = new MovieClip(_currentTip.resource);
			_tipMovie.position = _currentTip.position;
			_tipMovie.alpha = 0;
			loc.tipsLayer.addChild(_tipMovie);
		}
		
		/// <summary>
		/// Cancels running tweens on the movie so no earlier tween competes with this fade to alpha
		/// 0 over 400. It then re-enables character sleep and calls removeSelf.
		/// </summary>
		private void hideTip() {
			TweenUtil.removeSelfTweens(_tipMovie);
			TweenUtil.tweenSelf(_tipMovie, 400)
				.add(DisplayObject.ALPHA, 0f);
			loc.charSleepEnabled = true;
			removeSelf();
		}
	}
}
