/*
 * Arrow segment body that carries the collision listener CarActiveState subscribes to.
 */
using Melrelix.Physics;

namespace Melrelix.Location.Elements.Car
{
    internal class ArrowPartEntity: PhysicsEntity
    {
        /// <summary>
        /// Must be set before CarActiveState initializes, which subscribes to it without a null
        /// check.
        /// </summary>
        public CarCollisionListener arrowListener;
    }
}
