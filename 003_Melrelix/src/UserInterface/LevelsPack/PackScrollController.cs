/*
 * Turns a horizontal press and release anywhere on the stage into next or previous page events. It
 * listens to global input only while on the stage and records the cursor at press and at release
 * in root-scaled coordinates. After each release it chooses an event from the X distance and the
 * enabled flags.
 */
namespace Melrelix.UserInterface.LevelsPack {
	using System;

	using ActionLib.Display;

	using Microsoft.Xna.Framework;

	using ActionLib.Common.Utils;

	internal class PackScrollController : DisplayContainer {
		
		public event Action moveNextEvent;
		public event Action movePrevEvent;
		
		public bool prevEnabled;
		public bool nextEnabled;

		private const float IDENTIFY_MIN_DISTANCE = 50f;
		
		private Vector2 _startScrollState;
		private Vector2 _endScrollState;
		
		public PackScrollController () {
			construct();
		}

		private void construct() {
			addedToStageEvent += onAddToStage;
			removedFromStageEvent += onRemoveFromStage;
		}

		private void onAddToStage(DisplayObject obj) {
			Stage.input.pressEvent += onGlobalPress;
			Stage.input.releaseEvent += onGlobalRelease;
		}
		
		private void onRemoveFromStage(DisplayObject obj) {
			Stage.input.pressEvent -= onGlobalPress;
			Stage.input.releaseEvent -= onGlobalRelease;
		}

		private void onGlobalPress() {
			_startScrollState = Stage.input.cursorPosition / Stage.root.scale;
		}
		
		private void onGlobalRelease() {
			_endScrollState = Stage.input.cursorPosition / Stage.root.scale;
			
			identifyAction();
		}
		
		private void identifyAction() {
			// Positive means a leftward drag. Pressing at x = 300 and releasing at 220 gives 80,
			// which passes the 50 threshold and fires moveNextEvent if nextEnabled.
			float delta = _startScrollState.X - _endScrollState.X;
			if(Math.Abs(delta) < IDENTIFY_MIN_DISTANCE) {
				return;
			}

			if(delta > 0 && nextEnabled) {
				EventUtil.dispatch(moveNextEvent);
			}
			
			if(delta < 0 && prevEnabled) {
				EventUtil.dispatch(movePrevEvent);
			}
		}
	}
}
