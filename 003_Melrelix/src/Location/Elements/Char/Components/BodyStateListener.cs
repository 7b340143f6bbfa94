/*
 * Tracks whether the character's physics body is at rest by comparing its squared linear and
 * angular speeds with two tolerances on every update. It raises onSleep when both are at or below
 * them and onWake when either reaches them again. The state starts as WAKE on initialization.
 */
using System;
using ActionLib.Common.Utils;
using Melrelix.Location.Abstracts;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Char.Components
{
	public class BodyStateListener : CharController
	{
		private const float LINEAR_SLEEP_TOLERANCE = 0.05f;
		private const float ANGULAR_SLEEP_TOLERANCE = 0.06981318f;

		private Action _onSleep;
		private Action _onWake;

		private PhysicsBody _body;

		public event Action onSleep
		{
			add { _onSleep += value; }
			remove { _onSleep -= value; }
		}

		public event Action onWake
		{
			add { _onWake += value; }
			remove { _onWake -= value; }
		}

		public BodyState state { get; private set; }

		protected override void onInitialize ()
		{
			_body = charEntity.body;
			state = BodyState.WAKE;
			isUpdatable = true;
		}

		protected override void onUpdate ()
		{
			// Only the check for the opposite state runs, so each event fires once per transition;
			// after a switch to SLEEP, the wake check still runs in this same update.
			if (state != BodyState.SLEEP)
			{
				listenToSleep ();
			}

			if (state != BodyState.WAKE)
			{
				listenToWake ();
			}
		}

		private void listenToSleep ()
		{
			Single linVel2 = _body.linearVelocity.LengthSquared ();
			// The squared angular rate is compared directly with the angular tolerance, with no
			// square root.
			Single angVel2 = _body.angularVelocity * _body.angularVelocity;

			if (linVel2 > LINEAR_SLEEP_TOLERANCE || angVel2 > ANGULAR_SLEEP_TOLERANCE)
			{
				return;
			}

			state = BodyState.SLEEP;
			EventUtil.dispatch (_onSleep);
		}

		private void listenToWake ()
		{
			Single linVel2 = _body.linearVelocity.LengthSquared ();
			Single angVel2 = _body.angularVelocity * _body.angularVelocity;

			if (linVel2 < LINEAR_SLEEP_TOLERANCE && angVel2 < ANGULAR_SLEEP_TOLERANCE)
			{
				return;
			}

			state = BodyState.WAKE;
			EventUtil.dispatch (_onWake);
		}
	}
}
