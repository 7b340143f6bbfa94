/*
 * Touch control for the car's arrow. A touch counts only inside the third arrow part's body, and
 * that part is held relative to the cab. Its priority of 11 sits just below the cab controller's
 * 12.
 */
using ActionLib.Engine.Resources;
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Car
{
    internal class ArrowTouchController : CarTouchControllerBase
    {
        public ArrowTouchController(CarEntity entity, int mouseForce = 25000, SoundResource touchSound = null):
            base(entity, mouseForce, touchSound)
        {
        }

        protected override bool isTouchInArea()
        {
            return GetBody().containsPoint(input.touchPosition);
        }

        protected override PhysicsBody GetBody()
        {
            // Assumes the car has at least three arrow parts.
            return entity.arrowParts[2].body;
        }

        protected override PhysicsBody GetHoldBody()
        {
            return entity.cabEntity.body;
        }

        protected override int GetTouchPriority()
        {
            return 11;
        }
    }
}
