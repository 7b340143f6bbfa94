/*
 * Touch control for the car's cab. Touches register in a 200 by 100 box centered on the cab, and
 * the cab is held against the world's ground body. Holding freezes the cab by making its body
 * static until release makes it dynamic again.
 */
using ActionLib.Engine.Resources;
using FarseerPhysics.Dynamics;
using Melrelix.Location.Abstracts;
using Melrelix.Physics;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Car
{
    internal class CabTouchController : CarTouchControllerBase
    {
        public CabTouchController(CarEntity entity, int maxMouseForce = 30000, SoundResource dragSound = null):
            base(entity, maxMouseForce, dragSound)
        {
        }

        protected override bool isTouchInArea()
        {
            // Casting truncates the center. For example, center (512.7, 300.2) gives a box from x
            // 412 to 611 and from y 250 to 349, because Rectangle.Contains excludes the right and
            // bottom edges.
            var rect = new Rectangle((int) GetBody().worldCenter.X - 100, (int) GetBody().worldCenter.Y - 50, 200, 100);
            return rect.Contains((int) input.touchPosition.X, (int) input.touchPosition.Y);
        }

        protected override PhysicsBody GetBody()
        {
            return entity.cabEntity.body;
        }

        protected override PhysicsBody GetHoldBody()
        {
            return LocController.loc.world.groundBody;
        }

        protected override int GetTouchPriority()
        {
            return 12;
        }

        protected override void hold()
        {
            GetBody().type = BodyType.Static;
        }

        protected override void unHold()
        {
            GetBody().type = BodyType.Dynamic;
        }

        protected override float calculateDragForce()
        {
            // A fixed value that does not depend on the maxMouseForce passed in.
            return 30000f;
        }
    }
}
