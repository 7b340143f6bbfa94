/*
 * Extends the revolute joint with touch rotation. After the base joint is built, it reads the
 * pinned body's element data. If that body's physics config has a touchBody element, its shapes
 * are added to the same body with the wood material and a TouchRotateController is attached. A
 * StickyEntity body also gets its rotation point set to the joint.
 */
using ActionLib.Display;
using ActionLib.Engine.Resources;
using FarseerPhysics.Dynamics;
using Melrelix.Abstracts;
using Melrelix.Physics;
using System.Xml.Linq;
using ActionLib.Engine.Renderers;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Sticky;
using Melrelix.Physics.Joints;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Joints.Revolute
{
	class TouchRevoluteProcessor : RevoluteProcessor
	{
		public TouchRevoluteProcessor(SpriteResource resource)
            : base(resource)
	    {
	    }

        public override void process(ElementType data)
        {
			base.process(data);

			// The cast throws if the pinned body's parent is not an ActorEntity.
			var parent = (ActorEntity)cachedBody.parent;
			if (parent.elementData != null)
				createTouchSystem(parent.elementData);
			
			var stickyEntity = cachedBody.parent as StickyEntity;
			if (stickyEntity != null)
				stickyEntity.rotationPoint = jointPosition;
		}

		private void createTouchSystem(ElementType bodyData)
		{
			// Touch shapes always use the configured wood material, whatever the body's own
			// material is.
			var body = createTouchBody(bodyData, AppContext.appData.config.materials["wood"]);
			// A body whose physics config has no touchBody element gets no touch control.
			if (body != null)
				entity.addComponent(new TouchRotateController(body, joint, joint.worldAnchorA, (SpriteRenderer)entity.renderer));
		}

		protected override PhysicsBody createTouchBody(ElementType data, Material material)
		{
			var physicsConfig = getPhysicsConfigById(data.id);
			var touchShapes = physicsConfig.Element("touchBody");
            if (touchShapes != null)
            {
	            var shapes = touchShapes.Element("shapes").Elements();
	            // Touch shapes are added to the pinned body itself, so the returned body is
	            // cachedBody rather than a new body.
	            addShape(cachedBody, shapes, material);
				return cachedBody;
			}
			return null;
		}
	}
}
