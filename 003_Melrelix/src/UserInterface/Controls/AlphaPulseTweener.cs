/*
 * Makes a display object's alpha pulse while the pulse is active and the object is on stage. Each
 * cycle tweens alpha to the peak value and back to a base alpha, then restarts itself from the
 * completion callback. The base alpha is captured from the target the first time a tween starts or
 * stops. Stage add and remove events and the isActive setter all go through updateState, which
 * starts, fades out or drops tweens to match.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Motion;

namespace Melrelix.UserInterface.Controls
{
	public class AlphaPulseTweener
	{
		private DisplayObject _target;
		/// <summary>
		/// Cached so every cycle hands the same startTween delegate to onComplete, which chains the
		/// loop.
		/// </summary>
		private Action _tweenStateDelegate;
		
		private float _alpha = 1f;
		/// <summary>
		/// Full cycle length, split evenly between the rise and the fall.
		/// </summary>
		private int _period = 600;
		
		private float _baseAlpha = 0;
		private bool _initialized = false;
		private bool _isActive = false;
		private bool _isMoving;

		public AlphaPulseTweener(DisplayObject target)
		{
			_target = target;
			_tweenStateDelegate = startTween;
			
			_target.addedToStageEvent += delegate(DisplayObject it)
			{
				updateState();
			};
			
			_target.removedFromStageEvent += delegate(DisplayObject it)
			{
				updateState();
			};
			
			if (_target.isOnStage)
			{
				updateState();
			}
		}

		public float alpha
		{
			get
			{
				return _alpha;
			}
			set
			{
				_alpha = value;
			}
		}

		public bool isActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				if (_isActive != value)
				{
					_isActive = value;
					updateState();
				}
			}
		}

		public int period
		{
			get
			{
				return _period;
			}
			set
			{
				_period = value;
			}
		}

		/// <summary>
		/// On stage, it starts a pulse when active and idle, and fades out when inactive and
		/// moving. Off stage, tweens are dropped at once without a fade.
		/// </summary>
		private void updateState()
		{
			if (_target.isOnStage)
			{
				if ((_isActive) && (!_isMoving))
				{
					startTween();
				}
				else if ((!_isActive) && (_isMoving))
				{
					stopTween();
				}
			}
			else if (_isMoving)
			{
				_isMoving = false;
				TweenUtil.removeSelfTweens(_target);
			}
		}

		public void startTween()
		{
			ensureIsInitialized();
			
			// Worked example: a period of 600 gives 300 for the rise and 300 for the fall.
			int halfPeriod = MathUtil.roundToInt(0.5 * _period);
			
			// Clears any running alpha tween first, so a restart never stacks a second chain on
			// the target.
			TweenUtil.removeSelfTweens(_target);
			TweenUtil.tweenSelf<DisplayObject, float>(_target, halfPeriod, DisplayObject.ALPHA, _alpha)
					.tween<DisplayObject, float>(halfPeriod, DisplayObject.ALPHA, _baseAlpha)
					.onComplete(_tweenStateDelegate);
			
			_isMoving = true;
		}

		public void stopTween()
		{
			ensureIsInitialized();
			
			int halfPeriod = MathUtil.roundToInt(0.5 * _period);
			
			TweenUtil.removeSelfTweens(_target);
			// Returns to the base alpha over half a period instead of snapping back.
			TweenUtil.tweenSelf<DisplayObject, float>(_target, halfPeriod, DisplayObject.ALPHA, _baseAlpha);
			
			_isMoving = false;
		}

		private void ensureIsInitialized()
		{
			if (!_initialized)
			{
				_initialized = true;
				// Reads the target's alpha only once, so later changes to it made outside this
				// class are not picked up as the base.
				_baseAlpha = _target.alpha;
			}
		}
	}
}
