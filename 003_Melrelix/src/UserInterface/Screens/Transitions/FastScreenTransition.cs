/*
 * Screen change that fades a full-screen black sprite in over 600 ms, swaps in the next screen
 * while the view is covered, and then fades the sprite out over another 600 ms before detaching
 * it. Unlike DefaultScreenTransition, it shows no loading text and leaves the next screen enabled
 * throughout.
 */
using ActionLib.Display;
using ActionLib.Motion;
using Melrelix.Abstracts;
using ActionLib.UserInterface;
using Melrelix.Location.Actions;

namespace Melrelix.UserInterface.Screens.Transitions 
{
    class FastScreenTransition 
    {
        //--------------------------------------
        // CLASS CONSTANTS
        //--------------------------------------

        private const int DURATION = 600;

        //--------------------------------------
        // PRIVATE VARIABLES
        //--------------------------------------

        private readonly AppScreen _nextScreen;

        private Sprite _fadeSprite;

        //--------------------------------------
        // CONSTRUCTOR
        //--------------------------------------

        public FastScreenTransition(AppScreen nextScreen)
        {
            _nextScreen = nextScreen;
            // Tinted black and sized to the whole app area.
            _fadeSprite = new Sprite();
            _fadeSprite.color = new Microsoft.Xna.Framework.Color(0, 0, 0);
            _fadeSprite.size = AppContext.appSize;
        }

        //--------------------------------------
        // PUBLIC METHODS
        //--------------------------------------

        public void play()
        {
            _fadeSprite.parent = Stage.root;

            // Starts fully transparent, so the fade-in goes from 0 to 1.
            _fadeSprite.alpha = 0;
            _fadeSprite.tweenSelf(DURATION, DisplayObject.ALPHA, 1f).onComplete(changeScreen);

            _fadeSprite.parent = Stage.root;
        }

        private void changeScreen()
        {
            UI.changeScreen(_nextScreen);

            // The detach runs when the fade-out completes, which removes the overlay.
            _fadeSprite.tweenSelf(DURATION, DisplayObject.ALPHA, 0f).onComplete(CommonActions.detachDisplayObject);
        }
    }
}
