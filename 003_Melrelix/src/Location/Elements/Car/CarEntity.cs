/*
 * Holds the parts a car processor fills in: the cab, three arrow parts in index order, their
 * joints, the lamps, the controllers, and two state objects. On initialization the active state
 * becomes current.
 */
using System.Collections.Generic;
using ActionLib.Display;
using Melrelix.Physics.Joints;

namespace Melrelix.Location.Elements.Car
{
	class CarEntity : ActorEntity
	{
		public PhysicsEntity cabEntity;
		public List<ArrowPartEntity> arrowParts = new List<ArrowPartEntity>(3);
		public List<PhysicsJoint> joints = new List<PhysicsJoint>();
		public List<MovieClip> lamps = new List<MovieClip>();
		public ArrowTouchController touchController;
		public ArrowLuftHandler luftHandler;

		public CarActiveState activeState = new CarActiveState();
		public CarBrokenState brokenState = new CarBrokenState();

		public CarEntity() : base()
		{
		}

		protected override void onInitialize()
		{
			state = activeState;
		}
	}
}
