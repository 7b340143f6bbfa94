/*
 * Idle process that keeps the character's target position on the first active touch point.
 */
using Microsoft.Xna.Framework;
using ActionLib.Display.Controllers;
using Microsoft.Xna.Framework.Input.Touch;
using ActionLib.Display;

namespace Melrelix.Location.Elements.Char.States.Idle
{
	public class FollowMouse : FollowTargetController
	{
		public FollowMouse()
		{}


		override protected void onInitialize()
		{
			base.onInitialize();
			// Sets the process time to int.MaxValue instead of a random span.
			time = int.MaxValue;
		}


		override protected void onUpdate()
		{
			base.onUpdate();
			InputController inputController = Stage.input;
			if(inputController.touchStates.Count > 0)
			{
				TouchLocation touchLocation = inputController.touchStates[0];
				// Only the first touch is used; with no touch, the previous target is kept.
				// Dividing by the root's scale turns the screen position into root coordinates.
				targetPosition = touchLocation.Position * 1.0f / ((DisplayObject)Stage.root).scaleXY;
			}
		}
	}
}
