/*
 * Idle process that plays one character animation to its end and then completes. Completion hands
 * control to a custom final process if one was set, or to the idle controller's lookAtUser
 * otherwise.
 */
using ActionLib.Engine.Resources;
using Melrelix.Location.Data;


namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class PlayAnimation : CharIdleProcess
	{
		public CharIdleProcess finalProcess;
		public CharAnims animation;

		public PlayAnimation()
		{}



		override public void start()
		{
			base.start();
			if(customFinalProcess == null)
			{
				// With no customFinalProcess, the animation is followed by looking at the user.
				finalProcess = idleController.lookAtUser;
			}
			else
			{
				finalProcess = customFinalProcess;
			}
			charEntity.charState.rendererController.playToEnd(animation, onAnimationComplete);
		}


		protected void continueDelayActivityTime()
		{
			charEntity.activityListener.dispatchActivity();
			// Only the first entry of animation.anims is used, and its total frame count sets the
			// delay.
			MovieClipResource movieClipResource = (MovieClipResource)animation.anims[0];
			charEntity.activityListener.continueDelayTimeFrmes(movieClipResource.totalFrames);
		}


		override public void stop()
		{
			base.stop();
			eyesController.lookAtUserImmediately();
			// Cleared so that a custom final process applies to one run only.
			customFinalProcess = null;
		}


		private void onAnimationComplete()
		{
			dispatchProcessComplete(finalProcess);
		}
	}
}
