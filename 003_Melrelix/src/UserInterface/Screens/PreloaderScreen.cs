/*
 * Splash screen that shows the preloader logo centred on a black stage fill. onAdd saves the
 * stage's fill settings before forcing black, and onRemove puts the saved settings back.
 */
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Screens {
	class PreloaderScreen : AppScreen
	{
		//--------------------------------------
		// PRIVATE VARIABLES
		//--------------------------------------
	    private bool _useFillColor;
	    private Color _fillColor;

		//--------------------------------------
		// CONSTRUCTOR
		//--------------------------------------

		public PreloaderScreen()
		{
			bundles = new [] { AppBundles.preloader };
		}

		//--------------------------------------
		// OVERRIDDEN METHODS
		//--------------------------------------

		protected override void onAdd()
		{
		    // The saved values are restored in onRemove, so the screen after this one keeps the
		    // earlier fill.
		    _useFillColor = Stage.useFillColor;
		    _fillColor    = Stage.fillColor;
            
            Stage.useFillColor = true;
            Stage.fillColor    = new Color(0, 0, 0);
			
			createContent();
		}

	    protected override void onRemove()
	    {
	        Stage.useFillColor = _useFillColor;
	        Stage.fillColor    = _fillColor;
	    }

	    private void createContent()
		{
			Sprite logo = new Sprite(PreloaderBundle.cyvotix_logo);
			// Centres the logo; for a 1024 by 768 screen and a 200 by 100 logo, the position is
			// (412, 334).
			logo.position = V((size.X-logo.width)*0.5f, (size.Y-logo.height)*0.5f);

			addChild(logo);
		}
	}
}
