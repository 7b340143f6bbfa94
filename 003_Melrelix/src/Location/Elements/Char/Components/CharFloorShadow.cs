/*
 * Draws a character's floor shadow on the floor layer, recomputed every update from the lamp
 * position. Height above the floor sets its size and fade. Its X is where the line from the lamp
 * through a point 20 units below the character meets the floor.
 */
using ActionLib.Display;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.Location.Elements.Char.Components
{
	public class CharFloorShadow : LocController
	{
		private Sprite _shadowRenderer;

		private Vector2 _light;

		private const Single MIN_ALPHA = 0.05f;
		private const Single MAX_ALPHA = 0.4f;
		
		private const Single MIN_SCALE = 1.1f;
		private const Single MAX_SCALE = 1.5f;

		private CharEntity _char;
		private Vector2 _shadowPosition = new Vector2 ();

		public CharFloorShadow ()
		{
			_shadowRenderer = new Sprite (LocBundle.char_floor_shadow);
		}

		protected override void onInitialize ()
		{
			isUpdatable = true;
			
			_char = (CharEntity) parent;

			loc.floorLayer.addChild (_shadowRenderer);

			_shadowPosition.Y = LocConstants.FLOOR_POSITION;
		}

		protected override void onDispose ()
		{
			_shadowRenderer.detachFromContainer ();
		}

		protected override void onUpdate ()
		{
			_light = GameLocation.instance.lamp.position.vector;
			
			Double d = LocConstants.FLOOR_POSITION - _char.position.y;

			// Fraction of a 300-unit height: at the floor per is 0, giving scaleX 1.1 and alpha
			// 0.45; at 150 above, per is 0.5, giving scaleX 1.85, scaleY 1.48 and alpha 0.25.
			Single per = (Single) d / 300;

			_shadowRenderer.scaleX = (MIN_SCALE + MAX_SCALE * per);
			_shadowRenderer.scaleY = (0.8f * _shadowRenderer.scaleX);
			_shadowRenderer.alpha = MIN_ALPHA + MAX_ALPHA * (1 - per);

			Single k;

			Vector2 shadowDir = _char.position.vector;
			// Slope of the lamp-to-character line; with the lamp at (0,0), the character at
			// (100,180) and the floor at 400, k = 200/100 = 2, shadowLensth = 400/2 = 200, and the
			// shadow X is 200.
			k = (shadowDir.Y + 20 - _light.Y) / (_char.position.vector.X - _light.X);


			Single shadowLensth = (LocConstants.FLOOR_POSITION - _light.Y) / k;


			_shadowPosition.X = shadowLensth + _light.X;
			_shadowRenderer.position = _shadowPosition;
			// Shown only while the character is below the lamp or the lamp is above y 0, is less
			// than 300 units above the floor, and lies inside SHADOW_LOC_BOUNDS.
			_shadowRenderer.visible = (_char.position.y > _light.Y || _light.Y < 0) && 
				per < 1 && 
				LocConstants.SHADOW_LOC_BOUNDS.Contains ((Int32)_char.position.x, (Int32)_char.position.y);
		}
	}
}
