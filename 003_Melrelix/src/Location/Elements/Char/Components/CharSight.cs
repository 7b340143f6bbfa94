/*
 * Aiming context for a character: one TrajectoryController is shared by a trajectory renderer and
 * a touched-body renderer, and all three are added as components on initialization. It exposes the
 * controller's smoothed impulse. A jump is allowed based on the smoothed touch distance, a ray
 * cast for sticky surfaces, the character's state and the game state. A pull sound plays on
 * initialization unless the character's sight was already active.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Renderers;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Renderers;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Physics;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.Location.Elements.Char.Components
{
	public class CharSight : CharStateContext
	{
		private TrajectoryController _controller;
		private TrajectoryRenderer _trajectoryRenderer;
		private CharTouchedRenderer _bodyRenderer;
		

		public Vector2 impulse
		{
			get { return _controller.smoothedImpulse; }
		}

		public Boolean canJump
		{
			get { return _controller.smoothedTouchDistance > 70 && freeAir && goodState && loc.gameState == GameState.ACTIVE; }
		}

		private Boolean goodState
		{
			// False only while the character is in its fly state and not on the floor.
			get { return charEntity.state != charEntity.flyState ||
				charEntity.floor.isOnFloor; }
		}

		protected Boolean freeAir
		{
			get
			{
				// Rotation shifted by a quarter turn: rotation 0 gives direction (0, -60), a ray
				// 60 units toward negative Y from the character.
				var angle = _controller.rotation - Math.PI / 2;
				var direction = new Vector2 ((Single) Math.Cos (angle), (Single) Math.Sin (angle));
				direction *= 60f;
				direction += charEntity.position.toVector ();

				Boolean free = true;
				loc.world.rayCast ((fixture, point, normal, friction) =>
				                   {
					                   if (((FixtureData) fixture.boxFixture.UserData).tag == PhysicsTag.STICKY)
					                   {
						                   free = false;
					                   }
					                   // Returns -1 for every reported fixture; free stays false
					                   // once any STICKY fixture is seen, whatever other hits
					                   // follow.
					                   return -1;
				                   }, charEntity.position.toVector (), direction);
				
				return free;
			}
		}

		public CharSight ()
		{
			_controller = new TrajectoryController ();
			
			_trajectoryRenderer = new TrajectoryRenderer (_controller);
			_bodyRenderer = new CharTouchedRenderer (_controller);
		}


		protected override void onInitialize ()
		{
			isUpdatable = true;
			
			if (!charEntity.sightWasActive)
			{
				SoundHelper.playShort (SoundRes.char_pull);
			}
			
			_controller.character = charEntity;
			_controller.otherCharacter = loc.findOtherChar(charEntity);
			addComponent (_controller);

			addComponent (_trajectoryRenderer);
			_trajectoryRenderer.layer = loc.trajectoryLayer;

			addComponent (_bodyRenderer);
			_bodyRenderer.renderPosition = charEntity.body.position;
			_bodyRenderer.layer = loc.frontElementsLayer;
		}
	}
}
