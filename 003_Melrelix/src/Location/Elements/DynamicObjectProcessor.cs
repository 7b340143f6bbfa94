/*
 * Turns an element into a dynamic physics entity drawn with one sprite. It uses the material given
 * at construction and adds a SoundsCollisionController for COMMON collisions.
 */
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Location.Controllers;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Physics.Collision;

namespace Melrelix.Location.Elements
{
    class DynamicObjectProcessor : ProcessorBase
    {
        private readonly SpriteResource _resource;
		private readonly Material _material;

        public DynamicObjectProcessor(SpriteResource resource, Material material)
		{
		    _resource = resource;
			_material = material;
		}

		public override void process(ElementType data)
		{
		    var entity = createPhysicsEntity(data);
            entity.uid = data.uid;
            entity.layer = loc.elementsLayer;
			entity.isDynamic = true;
            entity.body = createBody(data, _material);
			entity.body.name = "dynamic object";
			entity.body.setFixtureData(PhysicsTag.COMMON);
			// This second assignment replaces the earlier name, so the body keeps
			// PhysicsTag.COMMON.
			entity.body.name = PhysicsTag.COMMON;
		    entity.renderer = new SpriteRenderer(_resource);
            entity.addComponent(new SoundsCollisionController(PhysicsTag.COMMON));
        }
    }
}
