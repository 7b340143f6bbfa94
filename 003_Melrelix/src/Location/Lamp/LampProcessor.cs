/*
 * Builds a moving lamp entity from an element's data and hangs it by a rope joint from a
 * fixtureless body at the room's top edge above it. The ceiling body is registered with the engine
 * as its own entity, while the rope and its renderer are components of the lamp, which is then
 * registered and kept as loc.lamp.
 */
using ActionLib.Engine.Data;
using ActionLib.Engine.Renderers;
using Melrelix.Bundles;
using Melrelix.Location.Data;
using Melrelix.Location.Elements;
using Melrelix.Physics;
using Melrelix.Physics.Joints;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Location
{
    /// <summary>
    /// Builds the lamp at the element position, hanging from the top of the room straight above
    /// it. Its shapes come from the "lamp" physics config entry.
    /// </summary>
    internal class LampProcessor : ProcessorBase
    {
        /// <summary>
        /// Y points down in the room, so 0 is its top edge.
        /// </summary>
        private const int CEILING_Y = 0;

        public override void process(ElementType data)
        {
            var lamp = new LampEntity();
            lamp.uid = data.uid;
            lamp.elementData = data;
            lamp.position = createPosition(data);
            lamp.layer = loc.middleLayer;
            lamp.isDynamic = true;
            lamp.body = createBody(data, AppContext.appData.config.materials["wood"]);
            lamp.body.name = PhysicsTag.LAMP;
            lamp.renderer = new SpriteRenderer(LocBundle.lamp);

            // The rope's top end: a body with no fixtures placed at the lamp's x on the top edge.
            lamp.ceiling = new PhysicsEntity();
            lamp.ceiling.position = new Position(data.x, CEILING_Y);
            lamp.ceiling.body = new PhysicsBody(loc.world);
            loc.engine.addComponent(lamp.ceiling);

            // Made after both bodies exist; the rope keeps the distance their origins have at this
            // moment.
            lamp.addComponent(lamp.rope = new PhysicsRopeJoint(loc.world, lamp.ceiling.body, lamp.body));
            // Drawn on the back elements layer, not the lamp's middle layer.
            lamp.addComponent(lamp.ropeRenderer = new RopeRenderer(lamp.rope) { layer = loc.backElementsLayer });

            loc.engine.addComponent(lamp);
            loc.lamp = lamp;
        }
    }
}
