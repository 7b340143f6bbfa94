/*
 * Builds the aiming preview for a drag-to-jump. Each update it smooths touch angle and distance
 * over recent frames, samples the predicted flight point by point, and feeds the raw touch angle
 * to a GlobalRotationComputer. Sampling stops at the first solid point. It also stops where the
 * flight passes within 90 units of the other character; then a short deflection line is built and
 * isRebound is set. Renderers hold trajectoryPath and reboundTrajectoryPath by reference, so both
 * lists are cleared and refilled, never replaced.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Input;
using Melrelix.Physics;
using Melrelix.Location.Data;
using Melrelix.Utils;
using Melrelix.Location.Elements.Char.States;

namespace Melrelix.Location.Elements.Char.Components
{
	internal class TrajectoryController : LocController
	{
		private const int TOUCH_HISTORY_SIZE = 8;
		private const int START_HISTORY_DELAY = 10;

		public CharEntity character;
		public CharEntity otherCharacter;

		private Vector2 charPosition { get { return character.position.toVector(); } }
		private Vector2 otherPosition { get { return otherCharacter.position.toVector(); } }

		//0 - up, 1.5pi - left, pi - down, 0.5pi - right
		private float absoluteRotation {
			get {
				return (float)(Math.PI - Geom.getAngle(charPosition, touchPosition));
			}
		}

		public float rotation { get { return _rotationComputer.rotation; } }

		public float distance { get { return Vector2.Distance(charPosition, touchPosition); } }
		public Vector2 touchPosition { get { return _input.touchPosition; } }
		public Vector2 smoothedImpulse { 
			// Both impulses are jumpPower × clamped distance × a unit direction. This one uses
			// averaged touch values, while impulse uses the current ones, and computePath uses
			// this one.
			get { return appData.config.jumpPower * getLimitedDistance(_smoothedTouchDistance) * getImpulseNormal(_smoothedTouchRotation); }
		}
		public Vector2 impulse {
			get { return appData.config.jumpPower * getLimitedDistance(distance) * getImpulseNormal(_rotationComputer.rotation); }
		}
		public bool isRebound { get { return _isRebound; } }

		public float smoothedTouchDistance { get { return _smoothedTouchDistance; } }
		public float smoothedTouchRotation { get { return _smoothedTouchRotation; } }

		public List<Vector2> trajectoryPath { get { return _trajectoryPath; } }
		public List<Vector2> reboundTrajectoryPath { get { return _reboundTrajectoryPath; } }

		/*
		 * private //
		 */
		private LinkedList<float> _touchRotations = new LinkedList<float>();
		private LinkedList<float> _touchDistances = new LinkedList<float>();

		private List<Vector2> _trajectoryPath = new List<Vector2>(200);
		private List<Vector2> _reboundTrajectoryPath = new List<Vector2>(3);

		private GlobalRotationComputer _rotationComputer = new GlobalRotationComputer();

		private LocInputListener _input;

		private float _smoothedTouchRotation;
		private float _smoothedTouchDistance;

		private bool _isRebound;

		private int _startHistoryTimer;
		
		public TrajectoryController () {}

		#region LocController
		protected override void onInitialize ()
		{
			isUpdatable = true;
			_input = loc.input.getListener(LocInput.TOUCH);

			_smoothedTouchDistance = 0f;
			_smoothedTouchRotation = 0f;

			_startHistoryTimer = 0;
			_touchRotations.Clear();
			_touchDistances.Clear();
			_trajectoryPath.Clear();
			_reboundTrajectoryPath.Clear();

			_rotationComputer.start(absoluteRotation);

			// Runs one update right away so the path and smoothed values exist before the first
			// frame.
			onUpdate();
		}

		protected override void onUpdate ()
		{
			computeTouchList();
			computePath();

			_rotationComputer.update(absoluteRotation, isRebound);
		}
		#endregion

		private void computeTouchList ()
		{
			if(!_input.isTouched) return;

			_startHistoryTimer++;
			// For the first 9 touched updates the smoothed values just follow the raw ones.
			// Averaging starts on the 10th.
			if(_startHistoryTimer < START_HISTORY_DELAY)
			{
				_smoothedTouchRotation = _rotationComputer.rotation;
				_smoothedTouchDistance = distance;
				return;
			}

			// Append, average, then trim. Once full, each average covers 8 samples before the
			// oldest is dropped back to 7.
			_touchRotations.AddLast(_rotationComputer.rotation);
			_smoothedTouchRotation = getMiddle(_touchRotations);
			tryRemoveFirst(_touchRotations);

			_touchDistances.AddLast(distance);
			_smoothedTouchDistance = getMiddle(_touchDistances);
			tryRemoveFirst(_touchDistances);
		}

		private void tryRemoveFirst (LinkedList<float> list)
		{
			if(list.Count == TOUCH_HISTORY_SIZE)
			{
				list.RemoveFirst();
			}
		}

		private float getMiddle (LinkedList<float> list)
		{
			var sum = 0f;
			foreach (float value in list)
			{
				sum += value;
			}

			return sum / list.Count;
		}

		private bool checkForThreshold (float threshold, LinkedList<float> list)
		{
			return Math.Abs(list.First.Value - list.Last.Value) < threshold;
		}

		public void computePath ()
		{
			_trajectoryPath.Clear();
			_isRebound = false;

			// Drags of 70 units or less give a zero clamped distance, so the path stays empty and
			// isRebound false.
			if(Math.Abs(getLimitedDistance(distance)) < LocConstants.ZERO_EPSILON) { return; }

			var impulse = smoothedImpulse;

			var step = 1f;

			var otherExist = this.otherExist();

			// Samples in coarse steps of 1 up to time 200. On the first hit it steps back one unit
			// and resamples finer: 0.02 near the other character, 0.1 near a solid point.
			for (float time = 0f; time < 200; time += step)
			{
				var point = Geom.getTrajectoryPoint(GameLocation.instance.world, charPosition, impulse, time);

				if(otherExist && Vector2.Distance(point, otherPosition) < 90f)
				{
					if(Math.Abs(step - 1f) < LocConstants.ZERO_EPSILON)
					{
						time -= step;
						step = 0.02f;
					} else {
						computeReboundPath(point);
						_isRebound = true;
					}
				}

				if(testPointToCollision(point))
				{
					if(Math.Abs(step - 1f) < LocConstants.ZERO_EPSILON)
					{
						time -= step;
						step = 0.1f;
					} else {
						// The final point lies half a time unit past the fine hit.
						var newPoint = Geom.getTrajectoryPoint(GameLocation.instance.world, charPosition, impulse, time + 0.5f);
						_trajectoryPath.Add(newPoint);
						break;
					}
				}

				if((Math.Abs(time % 10f) < LocConstants.ZERO_EPSILON) && !_isRebound)
				{
					_trajectoryPath.Add(point);
				}

				// A rebound ends the path at the sample where the flight meets the other
				// character.
				if(_isRebound)
				{
					_trajectoryPath.Add(point);
					break;
				}
			}
		}

		private bool otherExist ()
		{
			// The other character counts only when present and not in a thorned or goal state.
			return otherCharacter != null && !(otherCharacter.state is CharThornedState) && !(otherCharacter.state is CharGoalState);
		}

		private void computeReboundPath (Vector2 point)
		{
			_reboundTrajectoryPath.Clear();

			// The direction comes from the angle between the other character and the contact
			// point. The line runs 150 units from that point.
			var rotation = Math.PI - Geom.getAngle(otherPosition, point) + Math.PI / 2;

			var endPoint = new Vector2((float)Math.Cos(rotation), (float)Math.Sin(rotation));
			endPoint *= 150f;
			endPoint += point;

			// i = 0…3 gives four evenly spaced points: the contact, one third, two thirds and the
			// end point.
			for (int i = 0; i <= 3; i++)
			{
				_reboundTrajectoryPath.Add(point + i * (endPoint - point) / 3);
			}
		}

		private bool testPointToCollision (Vector2 point)
		{
			var fixture = GameLocation.instance.world.testPoint(point);
			// Empty space and ignored tags both count as no collision.
			return !testToIgnore(fixture);
		}

		// Проверка на объекты которые не мешают траектории - ропы, чары, тач эрия
		private bool testToIgnore (PhysicsFixture fixture)
		{
			return fixture.boxFixture == null || (
				(fixture.boxFixture.UserData as FixtureData).tag == PhysicsTag.ROPE ||
				(fixture.boxFixture.UserData as FixtureData).tag == PhysicsTag.CHAR_RED ||
				(fixture.boxFixture.UserData as FixtureData).tag == PhysicsTag.CHAR_PURPLE ||
				(fixture.boxFixture.UserData as FixtureData).tag == PhysicsTag.TOUCH_AREA ||
				(fixture.boxFixture.UserData as FixtureData).tag == PhysicsTag.THORN ||
				(fixture.boxFixture.UserData as FixtureData).tag == PhysicsTag.FAKE_CHAR ||
				(fixture.boxFixture.UserData as FixtureData).tag == PhysicsTag.FLASH);
		}

		private float getLimitedDistance (float value)
		{
			// Examples: 50 → 0, 100 → 66.7, 200 → capped at 120 → 80.
			var dist1 = value > 70 ? value : 0;
			var dist2 = dist1 < 120 ? dist1 : 120;
			return dist2 / 1.5f;
		}

		private Vector2 getImpulseNormal (float rotation)
		{
			// Adds 1.5π, so rotation 0 yields (cos 1.5π, sin 1.5π) = (0, −1).
			return new Vector2((float)(Math.Cos(rotation + Math.PI * 1.5f)), (float)(Math.Sin(rotation + Math.PI * 1.5f)));
		}
	}
}
