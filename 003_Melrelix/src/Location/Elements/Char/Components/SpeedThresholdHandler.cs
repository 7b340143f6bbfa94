/*
 * Turns body speed into start and stop events, with hasSpeed as a latch. Rising above 500 fires
 * startMovingEvent once, and falling below 500 fires stopMovingEvent once. A speed of exactly 500
 * changes nothing.
 */
using System;
using ActionLib.Common.Utils;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.Components
{
	public class SpeedThresholdHandler : CharController
	{
		private const float THRESHOLD_SPEED = 500f;

		public event Action startMovingEvent;
		public event Action stopMovingEvent;

		public bool hasSpeed { get; private set; }

		public float speed { get { return charEntity.body.linearVelocity.Length(); } }

		public SpeedThresholdHandler(){}

		#region CharController
		protected override void onInitialize()
		{
			hasSpeed = false;
			isUpdatable = true;
		}

		protected override void onUpdate()
		{
			var vel = charEntity.body.linearVelocity;
			if(vel.Length() > THRESHOLD_SPEED && !hasSpeed)
			{
				hasSpeed = true;
				EventUtil.dispatch(startMovingEvent);
			}

			if(charEntity.body.linearVelocity.Length() < THRESHOLD_SPEED && hasSpeed)
			{
				hasSpeed = false;
				EventUtil.dispatch(stopMovingEvent);
			}
		}
		#endregion
	}
}
