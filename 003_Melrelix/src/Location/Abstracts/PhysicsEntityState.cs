/*
 * ActorState whose parent is read as a PhysicsEntity; the cast throws if the parent is another
 * type.
 */
using ActionLib.Engine.Renderers;
using ActionLib.Engine.Core;
using Melrelix.Location.Elements;

namespace Melrelix.Location.Abstracts {
    public abstract class PhysicsEntityState : ActorState {
        public PhysicsEntity physicsEntity { get { return (PhysicsEntity) this.parent; } }
	    protected PhysicsEntityState() { }
    }
}
