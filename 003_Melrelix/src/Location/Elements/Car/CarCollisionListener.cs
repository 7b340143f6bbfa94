/*
 * Watches one physics body for collisions, throttles collision sounds with a countdown, and raises
 * contactEvent when the other body qualifies. onInitialize turns on collision detection,
 * subscribes onCollision and enables updates, and onDispose unsubscribes. The countdown starts at
 * 100 and drops by one per update. A sound is tried only once the countdown is below zero, and
 * only a successful play resets it to 15.
 */
using System;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Controllers;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using Melrelix.Utils;

namespace Melrelix.Location.Elements.Car
{
	class CarCollisionListener : PhysicsEntityState
	{
		public event Action contactEvent;
		private int _soundTimeCounter = 100;

		public CarCollisionListener() : base()
		{
		}

		protected override void onInitialize()
		{
			physicsEntity.body.collideDetection = true;
			physicsEntity.body.onCollision += onCollision;
			isUpdatable = true;
		}

		protected override void onDispose()
		{
			base.onDispose();

			physicsEntity.body.onCollision -= onCollision;
		}

		protected override void onUpdate()
		{
			base.onUpdate();
			_soundTimeCounter--;
		}

		private void onCollision(PhysicsContact physicsContact)
		{
			var otherBody = ContactUtil.findContactBody(physicsEntity, physicsContact);

			// No sound is tried in the LOSE or INACTIVE game states. The impact strength is the
			// sum of both bodies' linear speeds.
			if(_soundTimeCounter < 0 && LocController.loc.gameState != GameState.LOSE && LocController.loc.gameState != GameState.INACTIVE)
			{
				float v = physicsEntity.body.boxBody.LinearVelocity.Length() + ContactUtil.findContactBody(physicsEntity, physicsContact).boxBody.LinearVelocity.Length();
				if(SoundsCollisionController.tryToPlayCollisionSound(physicsContact, v, physicsEntity))
				{
					_soundTimeCounter = 15;
				}
			}

			if(approveBody(otherBody))
			{
				EventUtil.dispatch(contactEvent);
			}
		}

		private bool approveBody(PhysicsBody body)
		{
			// A null name is rejected before Equals is called, so unnamed bodies never raise
			// contactEvent.
			return body.name != null && body.name.Equals(PhysicsTag.COMMON);
		}
	}
}
