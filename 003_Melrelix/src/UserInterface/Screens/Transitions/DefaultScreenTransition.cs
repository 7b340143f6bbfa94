/*
 * Fade-through-black screen change with a loading label. play puts a full-screen black sprite on
 * the stage root, fades it from 0.1 to full over 300 ms and shows centred loading text. When the
 * screen is fully black, the next screen is swapped in and kept disabled while the sprite fades
 * out over 300 ms and the label over 200 ms. The next screen is then enabled and the sprite
 * detached.
 */
using ActionLib.Display;
using Melrelix.Abstracts;
using ActionLib.UserInterface;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;
using Melrelix.Data;
using ActionLib.Motion;
using ActionLib.Motion.Easing;
using Melrelix.Location.Actions;

namespace Melrelix.UserInterface.Screens.Transitions 
{
	//===========================================
	//
	//  CLASS: DefaultScreenTransition
	//
	//===========================================

	class DefaultScreenTransition : AppContext
	{
		//--------------------------------------
		// CLASS CONSTANTS
		//--------------------------------------

		private const int DURATION = 300;

		//--------------------------------------
		// PRIVATE VARIABLES
		//--------------------------------------

		private readonly AppScreen _nextScreen;
		
		private TextLabel _txtLoading;
		private Sprite _fadeSprite;

		//--------------------------------------
		// CONSTRUCTOR
		//--------------------------------------

		public DefaultScreenTransition(AppScreen nextScreen)
		{
			_nextScreen = nextScreen;
			
			// A one-pixel sprite tinted black and stretched to the app size covers the whole
			// screen.
			_fadeSprite = new Sprite(CommonBundle.pixel);
			_fadeSprite.color = new Color(0, 0, 0);
			_fadeSprite.size  = appSize;
		}

		//--------------------------------------
		// PUBLIC METHODS
		//--------------------------------------

		public void play() 
		{
			_fadeSprite.parent = Stage.root;
			_fadeSprite.alpha = 0.1f;

			_fadeSprite.tweenSelf(DURATION).add(DisplayObject.ALPHA, 1f).onComplete(onTransitionMiddle);
             
            _txtLoading = new TextLabel(Stage.root, AppFont.FONT_50);
            _txtLoading.text = appData.messages.loading;
            _txtLoading.color = FontColor.WHITE;
            _txtLoading.position = appSize*0.5f;
            _txtLoading.vAlignment = VAlign.CENTER;
            _txtLoading.hAlignment = HAlign.CENTER;
        }

		private void onTransitionMiddle() 
		{
			// The swap happens while the screen is fully black, so it is not seen.
			UI.changeScreen(_nextScreen);
			
			resumePlayLoading();
		}

		private void resumePlayLoading()
		{
			// Keeps input off the new screen until the fade-out ends; onAnimationPlayComplete
			// switches it back on.
			_nextScreen.enabled = false;
			_fadeSprite.tweenSelf(DURATION, DisplayObject.ALPHA, 0f).onComplete(onAnimationPlayComplete);
			
			// The label fades faster than the sprite and is detached when its fade ends.
			_txtLoading.tweenSelf(200, DisplayObject.ALPHA, 0f, Linear.easeNone).onComplete(CommonActions.detachDisplayObject);
		}

		private void onAnimationPlayComplete() 
		{
			_nextScreen.enabled = true;
			_fadeSprite.detachFromContainer();
		}
	}
}
