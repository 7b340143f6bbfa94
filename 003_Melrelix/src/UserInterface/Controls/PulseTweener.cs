/*
 * Makes a display object pulse by looping a scale tween up to scale and back to its base scale,
 * each half lasting half of period. Pulsing runs only while isActive is true and the target is on
 * stage; the stage events and the isActive setter all go through updateState, which starts the
 * loop, eases it back, or cuts it. The first start or stop records the target's position and scale
 * as the base, and with updatePosition on, every tween frame moves the target so it grows about
 * its centre instead of its origin.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Display.Utils;
using ActionLib.Motion;
using ActionLib.Motion.Properties;
using Microsoft.Xna.Framework;

namespace Melrelix.UserInterface.Controls
{
	public class PulseTweener
	{
		private DisplayObject _target;

		private Action _tweenStartDelegate;

		private Action _tweenUpdateDelegate;

		private float _scale = 1.1f;

		private int _period = 600;

		private Vector2 _basePos;

		private float _baseScale;

		private bool _initialized;

		private bool _updatePosition = true;

		private bool _isActive;

		/// <summary>
		/// True while a pulse loop is running, which can differ from _isActive while the target is
		/// off stage.
		/// </summary>
		private bool _isMoving;


		public PulseTweener (DisplayObject target)
		{
			_target = target;
			_tweenStartDelegate = startTween;
			_tweenUpdateDelegate = updateTween;

			_target.addedToStageEvent += it => updateState ();
			_target.removedFromStageEvent += it => updateState ();
			if (_target.isOnStage)
				updateState ();
		}

		public float scale
		{
			get{ return _scale; }
			set{ _scale = value; }
		}

		public int period
		{
			get{ return _period; }
			set{ _period = value; }
		}

		public bool isActive
		{
			get { return _isActive; }
			set
			{
				// Setting the same value does nothing, so no tween restarts.
				if (_isActive == value)
					return;
				_isActive = value;
				updateState ();
			}
		}

		public bool updatePosition
		{
			get { return _updatePosition; }
			set { _updatePosition = value; }
		}

		private void updateState ()
		{
			if (_target.isOnStage)
			{
				if (_isActive && !_isMoving)
					startTween ();
				else if (!_isActive && _isMoving)
					stopTween ();
			}
			else
			{
				// Off stage the tweens are cut at once with no ease back, so the scale stays
				// wherever it stopped.
				if (_isMoving)
				{
					_isMoving = false;
					TweenUtil.removeSelfTweens (_target);
				}
			}
		}

		public void startTween ()
		{
			ensureIsInitialized ();
			// With the default period of 600, each half lasts 300.
			var time = MathUtil.roundToInt (0.5 * _period);
			TweenUtil.removeSelfTweens (_target);
			// Grow, shrink, then onComplete calls startTween again to loop; the tweens are removed
			// first so a restart never stacks on a running loop.
			TweenUtil.tweenSelf (_target, time, DisplayObject.SCALE_XY, _scale)
				.onUpdate (_tweenUpdateDelegate)
				.tween (time, DisplayObject.SCALE_XY, _baseScale)
				.onUpdate (_tweenUpdateDelegate)
				.onComplete (_tweenStartDelegate);
			_isMoving = true;
		}

		public void stopTween ()
		{
			ensureIsInitialized ();
			// Stopping eases back to the base scale over half a period with no onComplete, which
			// ends the loop.
			var time = MathUtil.roundToInt (0.5 * _period);
			TweenUtil.removeSelfTweens (_target);
			TweenUtil.tweenSelf (_target, time, DisplayObject.SCALE_XY, _baseScale)
				.onUpdate (_tweenUpdateDelegate);
			_isMoving = false;
		}

		private void ensureIsInitialized ()
		{
			// The base is recorded only once, so position and scale changes made to the target
			// later are not picked up.
			if (!_initialized)
			{
				_initialized = true;
				_basePos = _target.position;
				_baseScale = _target.scaleXY;
			}
		}

		private void updateTween ()
		{
			if (updatePosition)
			{
				// The position is shifted by half the growth of the unscaled bounds: bounds of 100
				// by 40 at scale 1.1 move it by (-5, -2) from the base.
				_target.position = _basePos - 0.5f * _target.internalBounds.sizeVector () * (_target.scaleXY - 1);
			}
		}
	}
}
