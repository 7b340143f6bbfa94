/*
 * Stretchable two-piece tongue: sprite2 is a strip scaled vertically to the length, and sprite1 is
 * the tip placed at its end. Both are centred horizontally by their anchors.
 */
using Microsoft.Xna.Framework;
using ActionLib.Engine.Resources;
using ActionLib.Display;
using System;

namespace Melrelix.Location.Elements.Char.Renderers
{
	public class CharTongue : DisplayContainer
	{
		private float _textureHeight;
		private Sprite _sprite1;
		private Sprite _sprite2;

		public CharTongue (SpriteResource resource1, SpriteResource resource2)
		{
			_sprite1 = new Sprite(resource1);
			_sprite2 = new Sprite(resource2);

			_sprite1.anchor.X = _sprite1.size.X / 2;
			_sprite2.anchor.X = _sprite2.size.X / 2;

			_sprite1.position = new Vector2(0, _sprite2.size.Y);

			_textureHeight = _sprite2.size.Y;

			addChild(_sprite1);
			addChild(_sprite2);
		}

		public float length {
			set {
				// The first 50 units aren't drawn. For example, length 90 gives len 40, the tip at
				// y 38 and a strip scale of 40 / texture height.
				var len = value - 50 > 0 ? value - 50 : 0;
				_sprite1.position = new Vector2(0, len - 2);
				_sprite2.scaleY = len / _textureHeight;
			}
		}
	}
}
