/*
 * Decides when a touch counts as holding the character. The touch must be within 70 units of it,
 * no character may already be held in the location, the character must be stuck or on the floor,
 * and the game must be ACTIVE. A hold can begin on touch-down or later during an update, which
 * also requires no revolute presses; while held, each update resets the idle timer. Ending the
 * touch releases the hold, reports activity to the location and raises the end event.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Elements.Char.Components
{
	public class CharTouchHandler : CharController
	{
		private const Int32 HOLD_DISTANCE = 70;
		
		private Boolean _isTouchedOnChar;
		
		private Action _touchOnCharBeginEvent;
		private Action _touchOnCharEndEvent;

		public event Action touchOnCharBeginEvent
		{
			add { _touchOnCharBeginEvent += value; }
			remove { _touchOnCharBeginEvent -= value; }
		}

		public event Action touchOnCharEndEvent
		{
			add { _touchOnCharEndEvent += value; }
			remove { _touchOnCharEndEvent -= value; }
		}

		public Boolean touchCondition
		{
			get { return !loc.charTouched && isInArea && goodState; }
		}

		public Boolean isInArea
		{
			get
			{
				return Vector2.Distance (charEntity.input.touchPosition, charEntity.position.vector) < HOLD_DISTANCE;
			}
		}

		private Boolean goodState
		{
			get
			{
				return charEntity.state == charEntity.stickedState ||
				       charEntity.floor.isOnFloor;
			}
		}

		public Boolean isTouchedOnChar
		{
			get { return _isTouchedOnChar; }
		}

		protected override void onInitialize ()
		{
			isUpdatable = true;

			charEntity.input.touchBeginEvent += onTouchBegin;
			charEntity.input.touchEndEvent += onTouchEnd;
		}

		protected override void onUpdate ()
		{
			if (loc.gameState != GameState.ACTIVE)
			{
				return;
			}
			
			// Catches a finger already down that moves into range, which onTouchBegin alone would
			// miss.
			if (!_isTouchedOnChar && touchCondition && loc.totalRevolutePressed == 0)
			{
				touchOnCharBegin ();
			}

			if (_isTouchedOnChar)
			{
				charEntity.activityListener.dispatchActivity ();
			}
		}

		private void onTouchBegin (TouchLocation touch)
		{
			if (loc.gameState != GameState.ACTIVE)
			{
				return;
			}
			
			if (!_isTouchedOnChar && touchCondition)
			{
				touchOnCharBegin ();
			}
		}

		private void onTouchEnd (TouchLocation touch)
		{
			// Not gated on game state, so a hold started while ACTIVE still ends after the state
			// changes.
			if (_isTouchedOnChar)
			{
				touchOnCharEnd ();
			}
		}
		
		private void touchOnCharBegin ()
		{
			_isTouchedOnChar = true;
			charEntity.input.swallow = true;

			EventUtil.dispatch (_touchOnCharBeginEvent);
		}

		private void touchOnCharEnd ()
		{
			_isTouchedOnChar = false;
			loc.activityListener.actionHappened();
			
			EventUtil.dispatch (_touchOnCharEndEvent);
		}
	}
}
