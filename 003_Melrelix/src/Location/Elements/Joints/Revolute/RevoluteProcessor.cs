/*
 * Builds a revolute joint element. It finds the body under the sprite's p_socket point, makes that
 * body dynamic, and pins it to the world's ground body there, with the sprite drawn at the joint.
 * The entity, joint, pinned body and joint position stay in protected fields for subclasses to use
 * after base.process.
 */
using System;
using ActionLib.Display;
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Joints.Revolute
{
    class RevoluteProcessor : ProcessorBase
    {
        private SpriteResource _resource;
		protected ActorEntity entity;
		protected PhysicsRevoluteJoint joint;
		protected PhysicsBody cachedBody;
		protected Vector2 jointPosition;
		
        public RevoluteProcessor(SpriteResource resource)
        {
			_resource = resource;
        }

		public override void process(ElementType data)
		{
			var anchor = _resource.points["p_socket"];
			// With f set, the position shifts left by the sprite width. For example, socket (10,
			// 12), element (100, 50) and width 40 give (110, 62), or (70, 62) when f is true.
			jointPosition = anchor + new Vector2(data.x + (!data.f ? 0 : -_resource.width), data.y);
			
			var renderer = new SpriteRenderer(_resource);
			renderer.sprite.anchor = anchor;
			renderer.layer = loc.jointsLayer;
			
			entity = new ActorEntity();
			entity.uid = data.uid;
			entity.position = Position.fromVector(jointPosition);
			entity.renderer = renderer;
			
			joint = createJoint(jointPosition);
			entity.addComponent(joint);
			
			loc.engine.addComponent(entity);
		}

		private PhysicsRevoluteJoint createJoint(Vector2 position)
		{
			var bodies = loc.world.getBodiesUnderPoint(position);
			// The socket point must lie over a body that already exists in the world.
			if (bodies.Count == 0)
				throw new Exception("Couldn't find any bodies under the joint");

			// When several bodies overlap the point, only the first returned is pinned.
			cachedBody = bodies[0];
			// Made dynamic so it can rotate around the joint.
			cachedBody.type = FarseerPhysics.Dynamics.BodyType.Dynamic;
			
			return new PhysicsRevoluteJoint(loc.world, loc.world.groundBody, cachedBody, position, cachedBody.toLocalPoint(position));
		}
    }
}
