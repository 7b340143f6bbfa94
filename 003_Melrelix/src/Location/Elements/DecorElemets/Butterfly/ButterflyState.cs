/*
 * Base state for butterflies. It exposes the owning entity, says whether the state can be
 * canceled, and raises a completion event that the controller uses to pick the next state.
 */
using Melrelix.Location.Abstracts;
using System;
using ActionLib.Common.Utils;

namespace Melrelix.Location.Elements.DecorElemets.Butterfly
{
	public class ButterflyState : ActorState
	{
		public event Action<ButterflyState> butterflyStateCompleteEvent;
		public bool canBeCanceled {get; protected set;}

		public ButterflyEntity butterfly
		{
			get { return (ButterflyEntity) parent; }
		}



		public ButterflyState()
		{}




		/// <summary>
		/// Passing no state leaves the choice to the controller's weighted pool.
		/// </summary>
		public void dispatchButterflyComplete(ButterflyState nextState = null)
		{
			EventUtil.dispatch(butterflyStateCompleteEvent, nextState);
		}
	}
}
