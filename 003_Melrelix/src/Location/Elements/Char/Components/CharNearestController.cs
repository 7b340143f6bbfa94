/*
 * Sets a character's velocity to a fixed 50-unit push whenever it is within 120 units of the other
 * character and that one is in CharStayState. The other character is looked up once at
 * initialization; if none exists, the controller never updates.
 */
using System;
using ActionLib.Engine.Core;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Data;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.Components
{
	internal class CharNearestController : LocController
	{
		private CharEntity _otherChar;


		private CharEntity charEntity {
			// The controller sits two levels below the character entity, so it reads the
			// grandparent.
			get { return (CharEntity) parent.parent; }
		}

		protected override void onInitialize ()
		{
			_otherChar = loc.findOtherChar (charEntity);

			if (_otherChar != null)
			{
				isUpdatable = true;
			}
		}

		protected override void onUpdate ()
		{
			Single dist = Vector2.Distance (_otherChar.position.vector, charEntity.position.vector);
			if (dist < 120 &&
			    _otherChar.state is CharStayState)
			{
				var angle = (Math.PI * 1.5) - Utils.Geom.getAngle (_otherChar.position.vector, charEntity.position.vector);
				// The push points straight away from the other character, at a speed of 50.
				var res = new Vector2 ((Single) (Math.Cos (angle)), (Single) (Math.Sin (angle)))
				          * 50f;

				// Overwrites the whole velocity on every frame the condition holds, discarding any
				// current motion.
				charEntity.body.linearVelocity = res;
			}
		}
	}
}
