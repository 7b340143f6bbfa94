/*
 * Draws the character while it is being pulled. The pull-animation frame and tongue length follow
 * the controller's touch distance. The container's rotation follows the controller's continuous
 * rotation.
 */
using ActionLib.Display;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Components;
using Microsoft.Xna.Framework;
using System;
using Melrelix.Bundles;

namespace Melrelix.Location.Elements.Char.Renderers
{
	internal class CharTouchedRenderer : DisplayContainerRenderer
	{
		private const float MAX_LENGTH = 150f;
		private TrajectoryController _controller;

		private MovieClip _body;
		private CharTongue _tongue;

		public CharTouchedRenderer (TrajectoryController controller)
		{
			_controller = controller;

			_body = new MovieClip();
			_tongue = new CharTongue(LocBundle.char_tongue_el1, LocBundle.char_tongue_el2);
		}

		protected override void onInitialize ()
		{
			_body.resource = CharAnims.char_an_pull.anims[_controller.character.typeNum] as MovieClipResource;
			_body.currentFrame = 1;
			container.addChild(_body);

			container.addChild(_tongue);

			onUpdate();
		}

		protected override void onUpdate ()
		{
			// Distance is clamped to 150 for the body frame, and the tongue is clamped further to
			// 70.
			var len = _controller.distance > MAX_LENGTH ? MAX_LENGTH : _controller.distance;

			_tongue.length = len < 70 ? len : 70;

			// Maps 0…150 onto frames 0…totalFrames−1. For example, with 21 frames each frame spans
			// 7.5 units, so distance 75 gives frame 10.
			var frame = (int)(len / (MAX_LENGTH / (_body.totalFrames - 1)));

			_body.currentFrame = frame;

			this.rotation = (float)(_controller.rotation);

			// The tongue's offset moves down half a unit per body frame.
			_tongue.position = new Vector2(4f, (float)(12 + frame * .5));

			base.onUpdate();
		}
	}
}
