/*
 * Builds a prismatic slider exactly as PrismaticProcessor does, then adds a
 * PrismaticMotorController at speed 20 that reverses the motor at each limit.
 */
using ActionLib.Engine.Resources;
using Melrelix.Location.Components;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.Joints.Prismatic
{
	class MotorPrismaticProcessor : PrismaticProcessor
	{
		public MotorPrismaticProcessor(SpriteResource resource1, SpriteResource resource2, SpriteResource resource3)
			: base(resource1, resource2, resource3)
		{
		}
		
		public override void process(ElementType data)
		{
			base.process(data);
			entity.addComponent(new PrismaticMotorController(joint, 20));
		}
	}
}
