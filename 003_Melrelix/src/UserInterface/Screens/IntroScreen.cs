/*
 * Plays the intro clip once to its end with intro music, and a skip button fades out 40 frames
 * before the clip finishes. Either the clip ending or the skip click calls complete, which stops
 * the clip and starts a level chosen by platform.
 */
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Motion;
using ActionLib.Motion.Properties;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Melrelix.Data;
using Melrelix.UserInterface.Buttons;

namespace Melrelix.UserInterface.Screens
{
	internal class IntroScreen : AppScreen
	{
		private MovieClip _introClip;

		public IntroScreen() {
			bundles = AppBundles.introBundles;
		}

		/// <summary>
		/// The intro track is played once in place of the looping menu music.
		/// </summary>
		protected override void applyMusic() {
			app.music.playOnce(IntroMusic.intro_start);
		}

		protected override void onAdd() {
			base.onAdd();
			construct();
		}

		private void construct() {
			_introClip = new MovieClip(IntroBundle.intro_scene_2);
			_introClip.parent = this;
			_introClip.ticksPerFrame = 1;
			AnimationUtil.playToEnd(_introClip);
			// This centers the clip horizontally on the assumption that it is 768 wide.
			_introClip.position = V ((size.X-768)*0.5,0);
			_introClip.onPlayComplete(complete);

			MelrelixIconButton _skipButton = new MelrelixIconButton(this,CommonBundle.button_back,CommonBundle.icon_next);
			_skipButton.clickAction = () => {
				complete();
			};

			// Forty frames before the end, the skip button fades out over 400.
			_introClip.setFrameAction(_introClip.totalFrames - 40, () => {
				_skipButton.tweenSelf(400, DisplayObject.ALPHA, 0f);
			});

			_skipButton.position =  V (size.X - _skipButton.width,size.Y - _skipButton.height);
		}


		protected override void onRemove()
		{
			stopPlaying();
		}

		private void stopPlaying()
		{
			AnimationUtil.stop (_introClip);
		}


		/// <summary>
		/// The optional parameter lets the same method serve as both the play-complete callback and
		/// the skip action.
		/// </summary>
		private void complete(DisplayObject clip = null) {
			stopPlaying ();
			// iOS configs start level (0,1) and Android starts (1,1); for any other setup no
			// navigation happens.
			if (gameConfig == GameConfig.IOS_FREE || gameConfig == GameConfig.IOS_FULL)
			{
				Navigation.playLevel (0,1,Navigation.Transitions.LOADING);
			} else if (app.gameConfig.os == PlatformOS.ANDROID) {
				Navigation.playLevel (1,1,Navigation.Transitions.LOADING);
			}
		}	
	}
}
