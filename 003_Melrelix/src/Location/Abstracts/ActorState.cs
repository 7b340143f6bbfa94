/*
 * A controller state attached to an actor that can tell listeners it has finished.
 */
using ActionLib.Engine.Core;
using ActionLib.Common.Utils;
using ActionLib.Motion;
using Melrelix.Location.Elements;
using System;

namespace Melrelix.Location.Abstracts {
    public class ActorState : LocController {
        public event Action<ActorState> completeEvent;
        
        /// <summary>
        /// The cast runs on each access and throws if the parent is not an ActorEntity.
        /// </summary>
        public ActorEntity actor { get { return (ActorEntity) this.parent; } }

        public ActorState() {
        }

        public void dispatchComplete() {
            EventUtil.dispatch(this.completeEvent, this);
        }
    }
}
