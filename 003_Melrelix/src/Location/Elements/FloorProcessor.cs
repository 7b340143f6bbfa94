using Melrelix.Location.Data;
using Melrelix.Physics;
using Microsoft.Xna.Framework;
using AppContext = Melrelix.Abstracts.AppContext;

namespace Melrelix.Location.Elements
{
    /// <summary>
    /// Builds the room floor: a static COMMON body with the floor surface whose top is at
    /// LocConstants.FLOOR_POSITION, three rooms wide. The background draws it.
    /// </summary>
    class FloorProcessor : ProcessorBase
    {
        private const int THICKNESS = 200;

        public override void process(ElementType data)
        {
            var body = PhysicsBodyFactory.CreateRectangle(loc.world, LocConstants.LOC_WIDTH * 3, THICKNESS,
                new Vector2(LocConstants.LOC_WIDTH / 2, LocConstants.FLOOR_POSITION + THICKNESS / 2), AppContext.appData.config.materials["wood"]);
            body.name = PhysicsTag.COMMON;
            body.setFixtureData(PhysicsTag.COMMON, SurfaceType.FLOOR);
        }
    }
}
