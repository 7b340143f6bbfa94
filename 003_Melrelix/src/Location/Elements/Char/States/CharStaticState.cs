/*
 * Resting character state that owns an eyes controller and an idle controller, created once per
 * instance and added as components on initialize. Game state changes turn idle behaviour on only
 * while play is active, and set the goal or lose poses. Other characters shooting and butterfly
 * bites redirect the idle controller, chaining a follow-butterfly process behind a scratch or
 * impatience process.
 */
using ActionLib.Display.Utils;
using ActionLib.Engine.Renderers;
using Melrelix.Bundles;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Location.Elements.Char.States.Idle;
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using Melrelix.Physics.Collision;
using ActionLib.Common.Utils;
using Melrelix.Utils;
using Melrelix.Location.Data;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Elements.Char.States.Idle;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using Melrelix.Physics.Collision;
using Melrelix.Location.Elements.Char.Actions;

namespace Melrelix.Location.Elements.Char.States
{
	public class CharStaticState : CharState
	{
		public CharEyesController eyesController;
		public CharIdleController idleController;

		private MovieClipRenderer _goalEyesRenderer;

		public CharStaticState()
		{
			eyesController = new CharEyesController();
			idleController = new CharIdleController();
		}

		protected override void onInitialize()
		{
			base.onInitialize();

			// The pool depends on whether this instance is a stay state or a sticked state.
			idleController.setPool(charEntity.type, this);

			addComponent(eyesController);
			addComponent(idleController);

			// Applies the current game state at once, since it may already be GOAL or LOSE when
			// this state starts.
			onChangeGameState();
		}

		internal override void onChangeGameState()
		{
			base.onChangeGameState();
			CharActions.deactivateSight(this, false);

			idleController.isActive = LocController.loc.gameState == GameState.ACTIVE;

			switch (LocController.loc.gameState)
			{
				case GameState.GOAL:
					rendererController.mainAnim = CharAnims.char_an_breathe;
					rendererController.play(CharAnims.char_an_breathe);

					// In GOAL the eyes controller drives the lamp follower directly, because the
					// idle controller is inactive outside ACTIVE.
					eyesController.addComponent(idleController.followLamp);
					eyesController.targetFollower = idleController.followLamp;
					eyesController.isActive = true;

					if (LocController.loc.globalShadowEnabled)
					{
						_goalEyesRenderer = new MovieClipRenderer(LocBundle.char_eyes);
						_goalEyesRenderer.renderPosition = charEntity.position;
						_goalEyesRenderer.renderRotation = charEntity.rotation;
						_goalEyesRenderer.layer = LocController.loc.tipsLayer;
						addComponent(_goalEyesRenderer);

						var children = LocController.loc.tipsLayer;
						children.setChildIndex(_goalEyesRenderer.clip, 0);
						AnimationUtil.play(_goalEyesRenderer);
					}
					break;

				case GameState.LOSE:
					// A character off the screen breathes; one on the screen plays the sad
					// animation once and stops.
					rendererController.playToEndAndStop(!charEntity.screenListener.isInScreenBounds ? CharAnims.char_an_breathe : CharAnims.char_an_sad);
					break;
			}
		}

		internal override void onCharShoot(CharEntity charEntity)
		{
			// About half of shots, and only while idle behaviour is running, switch the character
			// to followChar.
			if (RandomUtil.randomInt(0, 100) > 50 && idleController.isActive)
			{
				idleController.setProcess(idleController.followChar);
			}
		}

		internal override void onButterFlyBite(ButterflyEntity butterfly)
		{
			if (LocController.loc.gameState != GameState.ACTIVE) return;

			base.onButterFlyBite(butterfly);

			// While the player is touching the character, the bite is ignored after the base
			// handling.
			if (charEntity.touchHandler.isTouchedOnChar) return;

			var followButterfly = idleController.followButterfly;
			followButterfly.useRandomButterfly = false;
			followButterfly.butterfly = butterfly;

			// A running scratch or impatience process gets the butterfly as its follow-up instead
			// of being cut short.
			if (idleController.currentProcess == idleController.charImpatient || idleController.currentProcess == idleController.charScratching)
			{
				idleController.currentProcess.customFinalProcess = followButterfly;
			}
			else if (idleController.currentProcess == idleController.followButterfly)
			{
				// Restarts following with the new butterfly as the target.
				idleController.setProcess(followButterfly);
			}
			else
			{
				var i = RandomUtil.randomInt(0, 100);
				// Values above 40 pick scratching (for example, 70); 40 or less pick impatience.
				if (i > 40)
				{
					idleController.charScratching.customFinalProcess = followButterfly;
					idleController.setProcess(idleController.charScratching);
				}
				else
				{
					idleController.charImpatient.customFinalProcess = followButterfly;
					idleController.setProcess(idleController.charImpatient);
				}
			}

			// Reports the bite as activity through the entity's activity listener.
			charEntity.activityListener.dispatchActivity();
		}

		internal override void onRendererChange()
		{
			base.onRendererChange();
			eyesController.onRendererChange();
		}
	}
}
