/*
 * Runs a character's idle behaviour as a chain of processes. A weighted pool is chosen by
 * character type and state, and one process runs at a time. When that process reports completion,
 * either the process it names or a new draw from the pool takes over. The isActive flag gates all
 * of this: clearing it stops the running process, and it switches the eyes controller along with
 * it. Each process switch also decides whether the eyes follow a target, stay on, or turn off.
 */
using System;
using System.Collections.Generic;
using ActionLib.Common.Utils;
using ActionLib.Engine.Core;
using ActionLib.Engine.Resources;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Location.Elements.Char.States.Idle;
using Melrelix.Location.Elements.DecorElemets.Butterfly;
using Melrelix.Physics.Collision;
using Melrelix.Bundles;
using ActionLib.Engine.Renderers;
using ActionLib.Display.Utils;
using Melrelix.Location.Abstracts;
using Melrelix.Utils;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.Char.States
{
	public class CharIdleController : CharStateContext
	{
		/// <summary>
		/// The process instances below are shared by all pools and used as dictionary keys by
		/// reference.
		/// </summary>
		public WeightPool<CharIdleProcess> processPool;
		public FollowButterfly followButterfly = new FollowButterfly();
		public FollowBug followBug = new FollowBug();
		public FollowLamp followLamp = new FollowLamp();
		public LookAtUser lookAtUser = new LookAtUser();
		public FollowChar followChar = new FollowChar();
		public CharHit charHit = new CharHit();
		public CharImpatient charImpatient = new CharImpatient();
		public CharHappy3 charHappy3 = new CharHappy3();
		public FollowMouse followMouse = new FollowMouse();
		public CharScratching charScratching = new CharScratching();

		public CharImpossiblePull charImpossiblePull = new CharImpossiblePull();
		public CharHappy2 charHappy2 = new CharHappy2();

		public CharCough charCough;

		private CharIdleProcess _currentProcess;
		private bool _isActive;

		public bool animationEnabled = true;

		public bool isActive
		{
			get { return _isActive; }
			set
			{
				// Assigning the value it already holds does nothing.
				if (_isActive == value) return;

				if (_currentProcess != null && !value)
				{
					removeProcess();
				}

				_isActive = value;
				isUpdatable = value;
				eyesController.isActive = value;
			}
		}

		public CharEyesController eyesController
		{
			// Throws if the owning state is not a CharStaticState.
			get { return ((CharStaticState)charState).eyesController; }
		}

		public CharIdleProcess currentProcess
		{
			get { return _currentProcess; }
		}

		public CharIdleController(){}

		public void setPool(CharType charType, CharState state)
		{
			// Any other type and state pair leaves processPool as it was.
			if (charType == CharType.RED && state is CharStayState)
			{
				createRedStayPool();
			}
			else if (charType == CharType.RED && state is CharStickedState)
			{
				createRedStickedPool();
			}
			else if (charType == CharType.PURPLE && state is CharStayState)
			{
				createPurpleStayPool();
			}
			else if (charType == CharType.PURPLE && state is CharStickedState)
			{
				createPurpleStickedPool();
			}
		}

		private void createRedStayPool()
		{
			// The weights here sum to 69, so followBug has 10 of 69 and charHappy2 has 3 of 69.
			processPool = new WeightPool<CharIdleProcess>(new Dictionary<CharIdleProcess, int>
			{
				{ followButterfly, 10 },
				{ followBug, 10 },
				{ followLamp, 10 },
				{ lookAtUser, 10 },
				{ followChar, 10 },
				{ charHappy2, 3 },
				{ charImpatient, 3 },
				{ charImpossiblePull, 3 },
				{ charScratching, 10 }
			});
		}

		private void createPurpleStayPool()
		{
			// A new CharCough is made on each call, and only the purple stay pool includes it.
			charCough = new CharCough();

			// The weights sum to 79, and scratching and cough at 15 each outweigh every other
			// entry.
			processPool = new WeightPool<CharIdleProcess>(new Dictionary<CharIdleProcess, int>
			{
				{ followButterfly, 10 },
				{ followLamp, 10 },
				{ lookAtUser, 10 },
				{ followChar, 10 },
				{ charHappy2, 3 },
				{ charImpatient, 3 },
				{ charImpossiblePull, 3 },
				{ charScratching, 15 },
				{ charCough, 15 },
			});
		}

		private void createRedStickedPool()
		{
			// Same as the red stay pool without followBug, so the weights sum to 59.
			processPool = new WeightPool<CharIdleProcess>(new Dictionary<CharIdleProcess, int>
			{
				{ followButterfly, 10 },
				{ followLamp, 10 },
				{ lookAtUser, 10 },
				{ followChar, 10 },
				{ charHappy2, 3 },
				{ charImpatient, 3 },
				{ charImpossiblePull, 3 },
				{ charScratching, 10 }
			});
		}

		private void createPurpleStickedPool()
		{
			processPool = new WeightPool<CharIdleProcess>(new Dictionary<CharIdleProcess, int>
			{
				{ followButterfly, 10 },
				{ followLamp, 10 },
				{ lookAtUser, 10 },
				{ followChar, 10 },
				{ charHappy2, 3 },
				{ charImpatient, 3 },
				{ charImpossiblePull, 3 },
				{ charScratching, 10 },
			});
		}

		public void onSightActivateEvent(bool isSightActive)
		{
			// Idle behaviour runs only while sight is off.
			isActive = !isSightActive;

			if (isActive)
			{
				charState.rendererController.mainAnim = CharAnims.char_an_breathe;
				charState.rendererController.play(CharAnims.char_an_breathe);
				
				// Resuming always starts by looking at the user.
				setProcess(lookAtUser);
			}
		}

		protected override void onDispose()
		{
			// Clears the fields directly rather than through the isActive setter, so the eyes
			// controller is not switched.
			base.onDispose();
			_currentProcess = null;
			_isActive = false;
			isUpdatable = false;
		}

		public void setProcess(CharIdleProcess process)
		{
			// Calls made while inactive are dropped, including chained processes coming from
			// onCurrentStateComplete.
			if (!_isActive) return;
			// Removing first also unsubscribes the old process, so only the current one can fire
			// onCurrentStateComplete.
			if (_currentProcess != null) removeProcess();

			_currentProcess = process;
			_currentProcess.processCompleteEvent += onCurrentStateComplete;

			// A reused instance is added as a component only when it is not yet initialized.
			if (!_currentProcess.isInitialized) addComponent(_currentProcess);
			_currentProcess.start();

			if (_currentProcess is FollowTargetController)
			{
				eyesController.targetFollower = (FollowTargetController)_currentProcess;
				eyesController.isActive = true;
			}
			else if (_currentProcess is LookAtUser)
			{
				// The eyes stay on and keep whatever targetFollower was set before.
				eyesController.isActive = true;
			}
			else
			{
				eyesController.targetFollower = null;
				eyesController.isActive = false;
			}
		}

		private void onCurrentStateComplete(CharIdleProcess nextProcess)
		{
			removeProcess();

			if (nextProcess == null)
			{
				// A null next process means the finished one named no follow-up, so a new one is
				// drawn from the pool.
				setProcess(processPool.acquireObject());
			}
			else
			{
				setProcess(nextProcess);
			}
		}

		private void removeProcess()
		{
			if (_currentProcess == null) return;

			_currentProcess.stop();
			// Unsubscribing before removal keeps a stopped process from triggering another switch.
			_currentProcess.processCompleteEvent -= onCurrentStateComplete;
			_currentProcess.removeSelf();
			_currentProcess = null;
		}

		public void breakAndPlayAnimation(CharAnims anim)
		{
		}
	}
}
