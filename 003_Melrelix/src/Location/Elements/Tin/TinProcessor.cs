/*
 * Builds a loose tin from level data. It gets a dynamic body of the given material tagged COMMON,
 * a sprite renderer, a TinState that watches its collisions, and a collision-sound controller.
 */
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Location.Controllers;
using Melrelix.Location.Data;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Tin
{
	internal class TinProcessor : ProcessorBase
	{
		private readonly SpriteResource _resource;
		private readonly Material _material;
		
		public TinProcessor(SpriteResource resource, Material material)
		{
			_resource = resource;
			_material = material;
		}

		override public void process(ElementType data)
		{
			var entity = createPhysicsEntity(data);
			entity.uid = data.uid;
			entity.layer = loc.middleLayer;
			
			entity.isDynamic = true;
			entity.body = createBody(data, _material, null);
			// The body's fixture data and its name use the same COMMON tag that the sound
			// controller is given.
			entity.body.setFixtureData(PhysicsTag.COMMON, null);
			entity.body.name = PhysicsTag.COMMON;

			entity.renderer = new SpriteRenderer(_resource);
			entity.state = new TinState();

			entity.addComponent(new SoundsCollisionController(PhysicsTag.COMMON));
		}
	}
}
