/*
 * Drives a butterfly each frame and switches its states. When a state completes, the controller
 * moves to the state that was passed along, or draws one from the butterfly's weighted pool if
 * none was passed. Every update adds speedVector to the position, flips the sprite to face the
 * direction of flight, and applies the renderer spin. While the butterfly has a target, it
 * rebuilds speedVector from speed and direction and turns direction toward the target. The
 * controller also applies the lamp and character touch effects that the states call.
 */
using ActionLib.Common.Utils;
using Melrelix.Bundles;
using ActionLib.Display.Utils;
using ActionLib.Display;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Elements.Char;
using Microsoft.Xna.Framework;
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using System;
using ActionLib.Engine.Resources;
using ActionLib.Engine.Core;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class ButterflyController : LocController
	{
		public const float GRAVITY = 0.15f;
		public const float ROTATION_STEP = (float)(System.Math.PI / 50);
		public const float MAX_SPEED = 4.0f;
		public const float MAX_LAMP_TOUCH_IMPULSE = 0.05f;
		public const float MAX_CHAR_TOUCH_IMPULSE = 0.6f;

		/// <summary>
		/// RandomFlightState uses Width and Height as the upper coordinates, not as sizes. So x is
		/// drawn from -100 to LOC_WIDTH + 100, and y from -100 to LOC_HEIGHT - 300.
		/// </summary>
		public static Rectangle flightBounds = new Rectangle(-100, -100, LocConstants.LOC_WIDTH + 100, LocConstants.LOC_HEIGHT - 300);


		public ButterflyEntity butterfly
		{
			get { return (ButterflyEntity) parent; }
		}



		public ButterflyController()
		{}



		override protected void onInitialize()
		{
			// Every butterfly begins in random flight.
			setButterflyState(butterfly.randomFlight);
			isUpdatable = true;
		}


		private void setButterflyState(ButterflyState state)
		{
			// Unsubscribing from the old state first keeps a late completion event from a replaced
			// state from switching states again.
			if(butterfly.state != null)
			{
				ButterflyState currentState = ((ButterflyState)butterfly.state);
				currentState.butterflyStateCompleteEvent -= onCurrentStateComplete;
			}
			butterfly.state = state;
			state.butterflyStateCompleteEvent += onCurrentStateComplete;
		}


		private void onCurrentStateComplete(ButterflyState nextState)
		{
			// A null next state means the state named no follower, so a state is drawn from the
			// pool.
			if(nextState == null)
			{
				setButterflyState(butterfly.statesPool.acquireObject());
			}
			else
			{
				setButterflyState(nextState);
			}
		}


		override protected void onUpdate()
		{
			butterfly.position.vector = butterfly.position.vector + butterfly.speedVector;
			// The sprite is mirrored whenever horizontal speed is negative.
			butterfly.renderer.scaleX = (butterfly.speedVector.X < 0)? -1 : 1;
			butterfly.rotation.angle = butterfly.rotation.angle + butterfly.rendererRotationSpeed;
			if(butterfly.haveTarget)
			{
				// Steering only happens with a target. Without one, speedVector is left as the
				// states set it, which lets the reversing and falling states move the butterfly
				// freely.
				butterfly.speedVector = V(butterfly.speed * Math.Cos(butterfly.direction), butterfly.speed * Math.Sin(butterfly.direction));
				adjustRotation();
			}
		}


		private void adjustRotation()
		{
			Vector2 diffVector = Vector2.Subtract(butterfly.targetPoint, butterfly.position.vector);
			var distance = Math.Atan2(diffVector.Y, diffVector.X);
			double delta = MathUtil.angleDiff(butterfly.direction, distance);
			// Small differences close at 80 percent per frame; otherwise the turn is 12 percent of
			// delta but no more than pi/50 either way.
			double step = ((Math.Abs(delta) < ROTATION_STEP)) ? delta * 0.8 : Math.Clamp(0.12 * delta, -ROTATION_STEP, ROTATION_STEP)  ;

			// The turn is scaled by speed over MAX_SPEED. At speed 2, a step of pi/50 turns only
			// pi/100, so slower butterflies turn more gently.
			butterfly.direction += step * (butterfly.speed / MAX_SPEED);
		}


		public void touchLamp()
		{
			// The impulse scales with speed. At speed 4 it is 0.05, and at 2.5 it is 0.03125,
			// applied along the current direction.
			float impulse = MAX_LAMP_TOUCH_IMPULSE * butterfly.speed / MAX_SPEED;
			Vector2 v = V( impulse * Math.Cos(butterfly.direction), impulse * Math.Sin(butterfly.direction));
			loc.lamp.body.boxBody.ApplyLinearImpulse(v);
			// The physics push always happens, but the particles and sound play only in the PLAY
			// game state.
			if(loc.gameState == LocGameState.PLAY)
			{
				loc.showParticleEffect(LocParticles.lamp_reaction, loc.lamp.position, loc.bugsLayer);
				SoundHelper.playShort(SoundRes.insect_hits_lamp);
			}
		}


		public void touchChar(CharEntity charEntity)
		{
			// A sleeping character is not bitten; the touch only counts as activity for it.
			if(charEntity.state is CharSleepState)
			{
				charEntity.activityListener.dispatchActivity();
			}
			else
			{
               charEntity.charState.onButterFlyBite(butterfly);
			}
		}
	}
}
