/*
 * Draws the aim preview from a TrajectoryController. It shows a path shape built on trajectoryPath
 * and a gradient line on reboundTrajectoryPath. Both take the list objects at construction, so
 * they follow the controller's in-place refills. A small circle marks the rebound contact point,
 * and it and the rebound line show only while isRebound is set.
 */
using ActionLib.Display;
using ActionLib.Engine.Renderers;
using Melrelix.Display;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char.Components;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.Location.Elements.Char.Renderers
{
	internal class TrajectoryRenderer : DisplayContainerRenderer
	{
		private TrajectoryController _controller;

		private TrajectoryPathShape _trajectoryShape;
		private PathGradientLineShape _reboundTrajectoryShape;
		private CircleShape _shoulderShape;

		public TrajectoryRenderer (TrajectoryController controller)
		{
			_controller = controller;
			// All shapes are white. The path and the rebound line use alpha 0 and alpha 200 as
			// their two colors.
			var color = new Color(255, 255, 255, 255);
			_trajectoryShape = new TrajectoryPathShape(_controller.trajectoryPath, new Color(color.R, color.G, color.B, (byte)0), new Color(color.R, color.G, color.B, (byte)200), 10, 3, 3);
			_reboundTrajectoryShape = new PathGradientLineShape(_controller.reboundTrajectoryPath, new Color(color.R, color.G, color.B, (byte)0), new Color(color.R, color.G, color.B, (byte)200), 10, 3, 3);
			_shoulderShape = new CircleShape(10, new Color(color.R, color.G, color.B, (byte)255), 2f, 10);
		}

		protected override void onInitialize ()
		{
			container.addChild(_trajectoryShape);
			container.addChild(_reboundTrajectoryShape);
			container.addChild(_shoulderShape);
		}

		protected override void onUpdate ()
		{
			_shoulderShape.visible = _controller.isRebound;
			_reboundTrajectoryShape.visible = _controller.isRebound;
			// Element 0 is the contact point near the other character. It is read only while
			// isRebound holds, when computeReboundPath has filled the list.
			if(_controller.isRebound) { _shoulderShape.position = _controller.reboundTrajectoryPath[0]; }
			base.onUpdate();
		}
	}
}
