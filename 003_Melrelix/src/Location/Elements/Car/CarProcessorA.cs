/*
 * Sets up a horizontal arrow. Parts are spread along x, they slide on a (1,0) axis, the anchor
 * swings between -3.5 and 0, and only part 3 is connectable.
 */
using ActionLib.Engine.Data;
using FarseerPhysics.Factories;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Car
{
	class CarProcessorA : CarProcessorBase
	{
		public CarProcessorA() : base()
		{
		}

		protected override void addTransformToArrowPart(PhysicsEntity part, ElementType data, int index)
		{
			// Part 1 gets dif 0, so x stays at data.x. Part 2 sits at data.x-10 and part 3 at
			// data.x-20, all at data.y+30.
			int dif = (index - 1) * 10;
			part.position = new Position(data.x - dif, data.y + 30);
		}

		protected override void createArrowAnchorJoint(PhysicsEntity part)
		{
			// Anchor points are body-local: (80,0) on the part and (80,-67) on the cab.
			PhysicsRevoluteJoint j = new PhysicsRevoluteJoint(loc.world, part.body, carEntity.cabEntity.body, new Vector2(80, 0), new Vector2(80, -67));
			j.boxJoint.LimitEnabled = true;
			j.boxJoint.LowerLimit = -3.5f;
			j.boxJoint.UpperLimit = 0;
			j.boxJoint.CollideConnected = true;
			carEntity.joints.Add(j);

			carEntity.addComponent(j);
		}

		protected override void createArrowPrismaticJoint(PhysicsEntity partA, PhysicsEntity partB, bool limitEnabled = true)
		{
			Vector2 jointAxis = new Vector2(1, 0);
			PhysicsPrismaticJoint joint = new PhysicsPrismaticJoint(loc.world, partA.body, partB.body, new Vector2(), new Vector2(), jointAxis, false);
			joint.limitEnabled = limitEnabled;
			// These limits apply only when limitEnabled is true. The base leaves it false for the
			// joint from part 1 to part 3.
			joint.lowerLimit = -155f;
			joint.upperLimit = -10f;
			carEntity.joints.Add(joint);
			partA.addComponent(joint);
		}

		protected override bool isConnectable(int index)
		{
			return index == 3;
		}
	}
}
