/*
 * Fills a given area with the menu background, stretched only vertically and centred. It can
 * optionally add a ventilation hole, which is a doubled-size back sprite with an animation at a
 * fixed position.
 */
using ActionLib.Display;
using Melrelix.Abstracts;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
	internal class CaveBackground : AppControl
	{
		private static Vector2 _holePosition = V(120, 193);
		
		public CaveBackground(Vector2 backSize)
		{
			this.size = backSize;
			createBack();
		}

		public void addHole()
		{
			MovieClip holeAnimation = new MovieClip(CommonBundle.ventilation_hole);
			Sprite hole = new Sprite(CommonBundle.ventilation_hole_back);
			hole.parent = this;
			// Each call adds a new sprite pair at the same fixed point.
			hole.position = _holePosition;
			hole.scaleXY = 2;
			holeAnimation.parent = this;
			holeAnimation.position = _holePosition;
		}
		
		private void createBack()
		{
			Sprite menuBack = new Sprite(CommonBundle.menu_back);
			Vector2 fsize = menuBack.size;
			// The image is stretched vertically but never shrunk. Worked example: an 800-high
			// image in a 960-high area gets scaleY 1.2. Width stays unscaled.
			if (fsize.Y < size.Y)
			{
				menuBack.scaleY = size.Y / menuBack.size.Y;
			}
			
			menuBack.position = V((size.X - menuBack.width) * 0.5, (size.Y - menuBack.height) * 0.5);
			menuBack.parent = this;
		}
	}
}
