/*
 * Draws a small red circle in the given parent at the given position and blinks it by flipping its
 * visibility on each timer tick, checked every frame; the frame handler is dropped once the circle
 * leaves the stage.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using Melrelix.Display;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
	class RecIndicator
	{
		private DisplayContainer _parent;

		private Vector2 _position;

		private CircleShape _shape;

		private TimerActivity _timer = new TimerActivity (250, 10000);

		public RecIndicator (DisplayContainer parent, Vector2 position)
		{
			_parent = parent;
			_position = position;
			initialize ();
		}

		private void initialize ()
		{
			_shape = new CircleShape (10, new Color (255, 50, 50), 2.0f, 10);
			_shape.position = _position;
			_shape.enterFrameEvent += onFrameEnter;
			_parent.addChild (_shape);
			_shape.removedFromStageEvent += onRemovedFromStage;
		}

		private void onRemovedFromStage (DisplayObject obj)
		{
			_shape.enterFrameEvent -= onFrameEnter;
		}

		private void onFrameEnter ()
		{
			// Each tick flips visibility, so one on-off cycle takes two ticks.
			if (_timer.tick)
				_shape.visible = !_shape.visible;
		}

	}
}
