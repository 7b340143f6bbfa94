/*
 * Drives a character while it is airborne. Each update measures body speed, steers rotation by the
 * current sub-state, re-checks the distance to the lamp and watches an off-screen fail countdown.
 * Physics contact callbacks pass work to CharActions and may switch the sub-state to REBOUND or
 * KNOCKED, which the next update then acts on. The lamp distance check runs after the sub-state
 * step, so near the lamp it overrides whatever sub-state the contacts chose. The flight ends by
 * assigning charEntity.state, either after a long run of near-zero speed or when the body starts
 * sleeping.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Renderers;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Actions;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Location.Elements.Char.States.Idle;
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using Melrelix.Physics.Collision;
using Melrelix.Utils;
using Microsoft.Xna.Framework;
using Melrelix.Location.Elements.Char.States.Idle;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.Char.States
{
	public class CharFlyState : CharState
	{
		/// <summary>
		/// Steering mode. KNOCKED has no branch in onUpdate, so while knocked the rotation is left
		/// to the physics body.
		/// </summary>
		private enum SubState
		{
			PULLED,
			REBOUND,
			KNOCKED,
			GO_TO_LAMP,
			GO_FROM_LAMP
		}

		private SubState _subState;
		private bool _checkFailStarted;
		/// <summary>
		/// Created by onLeaveScreen and read only while _checkFailStarted is true.
		/// </summary>
		private DelayActivity _delayFail;
		private MovieClipRenderer _goalEyesRenderer;

		private float _currentVelocity;
		/// <summary>
		/// Counts consecutive updates with speed below 0.01; any faster update resets it to zero.
		/// </summary>
		private int _flyStateIdleCounter;

		public CharFlyState(){}

		protected override void onInitialize()
		{
			base.onInitialize();
			// Each flight begins pulled, with rotation following velocity.
			_subState = SubState.PULLED;
			isUpdatable = true;
			_checkFailStarted = false;

            charEntity.soundsController.enabled = true;

			rendererController.mainAnim = CharAnims.char_an_fly;
			rendererController.play(CharAnims.char_an_fly);
		}

		//==================================================================================================
		//	update
		//==================================================================================================

		protected override void onUpdate()
		{
			_currentVelocity = charEntity.body.linearVelocity.Length();
			// Pre-increment adds one per still update; for example, 121 still updates in a row
			// push it past the 120 limit checked below.
			_flyStateIdleCounter = _currentVelocity < 0.01 ? ++_flyStateIdleCounter : 0;

			switch (_subState)
			{
				case SubState.PULLED:
					updatePulled();
					break;
				case SubState.REBOUND:
					updateRebound();
					break;
				case SubState.GO_TO_LAMP:
					updateGoToLamp();
					break;
				case SubState.GO_FROM_LAMP:
					updateGoFromLamp();
					break;
			}
			
			updateDistanceToLamp();

			if (_checkFailStarted)
			{
				// Coming back inside the screen bounds cancels the countdown, but the delay check
				// below still runs during this update.
				_checkFailStarted = !charEntity.screenListener.isInScreenBounds;

				// The levelFailAction guard keeps the fail action from being executed again while
				// it is already initialized.
				if (_delayFail.complete && !LocController.loc.actorsPool.levelFailAction.isInitialized)
				{
					LevelFailAction.execute();
				}
			}

			if(_flyStateIdleCounter > 120)
			{
				charEntity.state = charEntity.stayState;
			}
		}

		private void updatePulled()
		{
			// At low speed the rotation is left as it is, so the body keeps its last heading.
			if (_currentVelocity < 0.4f) return;
			// Takes the angle of the velocity vector measured from the origin and negates it
			// before applying it as the body's rotation.
			double angle = -Geom.getAngle(Vector2.Zero, physicsEntity.body.linearVelocity);
			physicsEntity.rotation.angle = angle;
			physicsEntity.body.applyRotation();
		}

		private void updateRebound()
		{
			// Spins by 0.3 radians per update (the same angle field is set from Math.PI
			// expressions elsewhere), which is about 21 updates per full turn.
			physicsEntity.rotation.angle += 0.3;
			physicsEntity.body.applyRotation();
		}

		private void updateGoFromLamp()
		{
			// Faces along the line between the lamp and the character, offset by PI from
			// Geom.getAngle of that pair.
			double angle = Math.PI - Geom.getAngle(LocController.loc.lamp.position.vector, charEntity.position.vector);
			physicsEntity.rotation.angle = angle;
			physicsEntity.body.applyRotation();
		}

		private void updateGoToLamp()
		{
			double angle = (Math.PI - Geom.getAngle(LocController.loc.lamp.position.vector, charEntity.position.vector));
			physicsEntity.rotation.angle = angle;
			physicsEntity.body.applyRotation();
		}

		private void updateDistanceToLamp()
		{
			var distance = Vector2.Distance(charEntity.position.vector, LocController.loc.lamp.position.vector);

			// 125 is the radius, in position units, that counts as near the lamp.
			if (distance < 125)
			{
				// This guard keeps the one-shot to-lamp animation from restarting on every update
				// inside the radius.
				if (_subState != SubState.GO_TO_LAMP)
				{
					_subState = SubState.GO_TO_LAMP;
					rendererController.playToEndAndStop(CharAnims.char_an_fly_to_lamp);
				}
			}
			else if (_subState == SubState.GO_TO_LAMP)
			{
				// Only a character that was going to the lamp switches to GO_FROM_LAMP on leaving
				// the radius; other sub-states stay as they are.
				_subState = SubState.GO_FROM_LAMP;
				rendererController.mainAnim = CharAnims.char_an_fly_from_lamp;
				rendererController.play(CharAnims.char_an_fly_from_lamp);
			}
		}

		//==================================================================================================
		//	callbacks
		//==================================================================================================

		internal override void onChangeGameState()
		{
			// Extra eyes are added only on reaching the goal, and only when the global shadow is
			// on.
			if (LocController.loc.gameState != GameState.GOAL || !LocController.loc.globalShadowEnabled) return;

			_goalEyesRenderer = new MovieClipRenderer(LocBundle.char_eyes_fly);
			_goalEyesRenderer.renderPosition = charEntity.position;
			_goalEyesRenderer.renderRotation = charEntity.rotation;
			_goalEyesRenderer.layer = LocController.loc.tipsLayer;
			addComponent(_goalEyesRenderer);

			var children = LocController.loc.tipsLayer;
			// Index 0 puts the eyes clip first among the tips layer's children.
			children.setChildIndex(_goalEyesRenderer.clip, 0);
			AnimationUtil.play(_goalEyesRenderer);
		}

		internal override void onSightActivateEvent(bool isActive)
		{
			base.onSightActivateEvent(isActive);
			sightIsActive = isActive;
		}

		//======================================
		//	contacts
		//======================================

		internal override void onContactThorn(PhysicsContact contact)
		{
			CharActions.contactThorn(charEntity, contact);
		}

		internal override void onContactFlash(PhysicsContact contact)
		{
			CharActions.contactFlash(charEntity, contact);
		}

		internal override void onContactLamp(PhysicsContact contact)
		{
			CharActions.contactLamp(charEntity, contact);
		}

		internal override void onContactSaucepan(PhysicsContact contact)
		{
			CharActions.contactSaucepan(charEntity, contact);
			// The rebound spin starts on the next update.
			_subState = SubState.REBOUND;
		}

		internal override void onContactChar(PhysicsContact contact)
		{
			_subState = SubState.REBOUND;
			CharActions.contactChar(charEntity, contact);
		}

		internal override void onContactSticky(PhysicsContact contact)
		{
			CharActions.contactSticky(charEntity, contact);
		}

		internal override void onSeparateSticky(PhysicsContact contact)
		{
			CharActions.separateSticky(charEntity, contact);
		}

		//======================================
		//	others
		//======================================

		internal override void onContactCommon(PhysicsContact contact)
		{
			// Only the first common contact of a knock is handled. Later ones are ignored until
			// another contact or the lamp radius changes the sub-state.
			if (_subState == SubState.KNOCKED) return;

			_subState = SubState.KNOCKED;
			CharActions.contactCommon(charEntity, contact);
		}

		internal override void onBodyStartSleeping()
		{
			// A sleeping body ends the flight at once, without waiting for the 120-update idle
			// check.
			physicsEntity.state = charEntity.stayState;
		}

		internal override void onLeaveScreen()
		{
			// Starts a single countdown, and only while the level is still in play.
			if (LocController.loc.gameState != GameState.ACTIVE || _checkFailStarted) return;

			_checkFailStarted = true;
			_delayFail = new DelayActivity(1500);
		}

		internal override void onTouchOnCharBegin()
		{
            CharActions.activateSight(this);
		}

		internal override void onTouchOnCharEnd()
		{
            CharActions.deactivateSight(this, true);
		}
	}
}
