/*
 * Moves a display object back and forth along a line with linear tweens, endlessly, while it is on
 * stage. When the object is on stage, its position becomes the midpoint, and anchors are placed
 * distance away on either side along direction. The first tween runs to the bottom anchor, and
 * after that moveBack and moveForward chain each other, each leg lasting _movePeriod. Removing the
 * object from the stage stops its tweens and detaches both handlers, so adding it again does not
 * restart the motion.
 */
using System;

using ActionLib.Display;
using ActionLib.Motion;
using Microsoft.Xna.Framework;
using ActionLib.Common.Utils;
using Easing = ActionLib.Motion.Easing;

namespace Melrelix.Display
{
	internal class DisplayObjectMover
	{
		private readonly DisplayObject _displayObject;
		private readonly int _movePeriod;
		private readonly float _distance;
		/// <summary>
		/// Angle in radians: its sine drives X and its cosine drives Y. With direction 0 and
		/// distance 10, the up anchor is start + (0,10) and the bottom anchor is start - (0,10).
		/// </summary>
		private readonly float _direction;
		private readonly bool _randomStart;

		private float _startPositionK;
		private Vector2 _startPosition;
		private Vector2 _upAnchor;
		private Vector2 _bottomAnchor;

		public DisplayObjectMover(DisplayObject displayObject, int movePeriod, float distance, float direction, bool randomStart = false, float startPositionK = 0)
		{
			_displayObject = displayObject;
			_movePeriod = movePeriod;
			_distance = distance;
			_direction = direction;
			_randomStart = randomStart;
			_startPositionK = startPositionK;

			// Covers both cases: an object already on stage starts at once, and any other object
			// starts when it is added.
			if (_displayObject.isOnStage) onAddedToStage();
			else _displayObject.addedToStageEvent += onAddedToStage;
			
			_displayObject.removedFromStageEvent += onRemovedFromStage;
		}

		protected void onAddedToStage(DisplayObject displayObject = null)
		{
			// Unsubscribing here makes the setup run only once, even if the object is added again.
			_displayObject.addedToStageEvent -= onAddedToStage;

			_startPosition = _displayObject.position;
			
			_upAnchor = _startPosition + new Vector2(_distance * (float)Math.Sin(_direction), _distance * (float)Math.Cos(_direction));
			_bottomAnchor = _startPosition - new Vector2(_distance * (float)Math.Sin(_direction), _distance * (float)Math.Cos(_direction));

			if (_randomStart)
				_startPositionK = RandomUtil.randomFloat(0, 1);

			// startPositionK runs from 0 to 1. For example, 0.5 with distance 10 starts 5 units
			// toward the up anchor. The first leg to the bottom anchor keeps the speed of the full
			// legs, which cover 2 * distance in a period.
			float currDistance = _distance * _startPositionK;
			var startPosition = _startPosition + new Vector2(currDistance * (float)Math.Sin(_direction), currDistance * (float)Math.Cos(_direction));
			_displayObject.position = new Vector2(startPosition.X, startPosition.Y);
			// With a period of 1000 and a start factor of 0.5, the first leg lasts 750 and covers
			// 1.5 times the distance to reach the bottom anchor.
			TweenUtil.tweenSelf(_displayObject)
				.duration((int)(_movePeriod * (1 + _startPositionK) / 2))
				.easing(Easing.Linear.easeNone)
				.add(DisplayObject.POSITION, _bottomAnchor)
				.onComplete(moveBack);
		}

		private void moveForward()
		{
			TweenUtil.tweenSelf(_displayObject)
				.duration(_movePeriod)
				.easing(Easing.Linear.easeNone)
				.add(DisplayObject.POSITION, _bottomAnchor)
				.onComplete(moveBack);
		}

		private void moveBack()
		{
			TweenUtil.tweenSelf(_displayObject)
				.duration(_movePeriod)
				.easing(Easing.Linear.easeNone)
				.add(DisplayObject.POSITION, _upAnchor)
				.onComplete(moveForward);
		}

		protected void onRemovedFromStage(DisplayObject displayObject = null)
		{
			// Stops the running leg, so the onComplete chain cannot start another tween.
			TweenUtil.removeSelfTweens(_displayObject);

			_displayObject.addedToStageEvent -= onAddedToStage;
			_displayObject.removedFromStageEvent -= onRemovedFromStage;
		}
		
	}
}
