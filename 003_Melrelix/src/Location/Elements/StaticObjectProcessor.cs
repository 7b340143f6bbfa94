using ActionLib.Engine.Renderers;
using ActionLib.Engine.Resources;
using Melrelix.Location.Data;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Location.Elements
{
    /// <summary>
    /// Builds a wall or shelf that never moves, tagged COMMON; stickies and thorns may sit on it.
    /// </summary>
    class StaticObjectProcessor : ProcessorBase
    {
        private readonly SpriteResource _resource;

        public StaticObjectProcessor(SpriteResource resource)
        {
            _resource = resource;
        }

        public override void process(ElementType data)
        {
            var entity = createPhysicsEntity(data);
            entity.uid = data.uid;
            entity.layer = loc.elementsLayer;
            entity.body = createBody(data, AppContext.appData.config.materials["wood"]);
            entity.body.name = PhysicsTag.COMMON;
            entity.body.setFixtureData(PhysicsTag.COMMON);
            entity.renderer = new SpriteRenderer(_resource);
        }
    }
}
