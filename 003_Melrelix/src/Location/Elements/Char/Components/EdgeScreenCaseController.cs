/*
 * Once a character on the floor comes within 40 units of a screen edge, sets its horizontal
 * velocity to 300 toward that edge, keeps its vertical velocity, and then stops checking.
 */
using System;
using ActionLib.Display;
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.Components
{
	internal class EdgeScreenCaseController : CharController
	{
		private const Int32 ACTIVATE_DISTANCE = 40;
		
		private Boolean _isInScreenBounds = true;

		protected override void onInitialize ()
		{
			isUpdatable = true;
		}

		protected override void onUpdate ()
		{
			if (!_isInScreenBounds || !charEntity.floor.isOnFloor)
			{
				return;
			}

			// Adds the content's parent offset to get screen X; with appSize.X 800, an X of 770 is
			// past 760 and triggers moveOut(300).
			Vector2 charDist = loc.content.parent.position + charEntity.position.vector;
			if (charDist.X < ACTIVATE_DISTANCE)
			{
				moveOut(-300);
			}

			if (charDist.X > AppContext.appSize.X - ACTIVATE_DISTANCE)
			{
				moveOut(300);
			}
		}

		private void moveOut(Single impulsePower)
		{
			charEntity.body.linearVelocity = new Vector2 (impulsePower, charEntity.body.linearVelocity.Y);
			_isInScreenBounds = false;
		}
	}
}
