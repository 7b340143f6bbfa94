/*
 * Sets up a vertical arrow. Each part is turned a quarter turn and stacked along y, they slide on
 * a (0,1) axis, the anchor swings between -1.5 and 2, and every part is connectable.
 */
using ActionLib.Engine.Data;
using FarseerPhysics.Factories;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Car
{
	class CarProcessorB : CarProcessorBase
	{
		public CarProcessorB() : base()
		{
		}

		protected override void addTransformToArrowPart(PhysicsEntity part, ElementType data, int index)
		{
			// Part 1 gets dif 50, so y is data.y-50. Part 2 gets 202 and part 3 gets 354, all at x
			// = data.x+78.
			int dif = (index - 1) * 152 + 50;
			part.rotation = new Rotation(0.5 * System.Math.PI);
			part.position = new Position(data.x + 78, data.y - dif);
		}

		protected override void createArrowAnchorJoint(PhysicsEntity part)
		{
			PhysicsRevoluteJoint j = new PhysicsRevoluteJoint(loc.world, part.body, carEntity.cabEntity.body, new Vector2(80, 0), new Vector2(80, -67));
			j.boxJoint.LimitEnabled = true;
			// The limit range differs from CarProcessorA, but the anchor points are the same.
			j.boxJoint.LowerLimit = -1.50F;
			j.boxJoint.UpperLimit = 2;
			j.boxJoint.CollideConnected = true;
			carEntity.joints.Add(j);

			carEntity.addComponent(j);
		}

		protected override void createArrowPrismaticJoint(PhysicsEntity partA, PhysicsEntity partB, bool limitEnabled = true)
		{
			Vector2 jointAxis = new Vector2(0, 1);
			PhysicsPrismaticJoint joint = new PhysicsPrismaticJoint(loc.world, partA.body, partB.body, new Vector2(), new Vector2(), jointAxis, false);
			joint.limitEnabled = limitEnabled;
			joint.lowerLimit = -155f;
			joint.upperLimit = -10f;
			carEntity.joints.Add(joint);
			partA.addComponent(joint);
		}

		protected override bool isConnectable(int index)
		{
			return true;
		}
	}
}
