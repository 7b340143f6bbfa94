/*
 * Turns a per-frame angle that wraps between 0 and 2π into one continuous rotation. start seeds
 * it, and each update then adds the shortest signed step from last frame's input to this one.
 * During a rebound only half of each step is applied. On the first update after a rebound ends,
 * the value jumps back to the raw input.
 */
using ActionLib.Common.Utils;
using System;

namespace Melrelix.Location.Elements.Char.Components
{
	internal class GlobalRotationComputer
	{
		public float rotation { get; private set; }

		/*
		 * private //
		 */
		private float _prevRotationState;
		private State _state;

		public GlobalRotationComputer() {}

		private enum State
		{
			COMMON, REBOUND, RECOVER
		}

		public void start (float rotation)
		{
			rotation = (float)(rotation + Math.PI * 2);
			_prevRotationState = rotation;
			this.rotation = rotation;
		}

		public void update (float rotation, bool isRebound)
		{
			if(isRebound)
			{
				_state = State.REBOUND;
			}

			var delta = getStepDelta(rotation, _prevRotationState);

			if(isRebound)
			{
				// Halving the step makes the aim turn at half speed while a rebound is predicted.
				this.rotation += delta / 2;
			} else {
				if(_state == State.REBOUND)
				{
					_state = State.COMMON;
					this.rotation = rotation;
				}

				this.rotation += delta;
			}

			_prevRotationState = rotation;
		}


		/*
		 * private //
		 */
		// Вычисляем на сколько изменилось вращение за фрейм учитывая переход с 2pi в 0.
		private float getStepDelta (float rotation1, float rotation2)
		{
			// Example across the wrap: rotation1 = 0.1, rotation2 = 6.2 takes the else branch, and
			// since 6.2 ≥ π + 0.1 it returns 2π − 6.2 + 0.1 ≈ 0.18, a small positive step instead
			// of −6.1.
			if(rotation1 > rotation2)
			{
				if(rotation1 < (float)Math.PI + rotation2)
				{
					return rotation1 - rotation2;
				} else {
					return -((float)(Math.PI * 2) - rotation1 + rotation2);
				}
			} else {
				if(rotation2 < (float)Math.PI + rotation1)
				{
					return -(rotation2 - rotation1);
				} else {
					return (float)(Math.PI * 2) - rotation2 + rotation1;
				}
			}
		}
	}
}
