/*
 * Base for per-actor handlers whose event subscriptions follow an isActive flag, which starts
 * false.
 */
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements
{
    internal class ActorHandler : LocController
    {
        protected ActorEntity entity;

        private bool _isActive;

        public ActorHandler(ActorEntity entity)
        {
            this.entity = entity;
        }

        public bool isActive
        {
            get {
                return _isActive;
            }
            set
            {
                // Acting only on a change keeps addListeners and removeListeners paired. Setting
                // true twice subscribes once, and setting false before any true removes nothing.
                if (_isActive != value)
                {
                    _isActive = value;

                    if (_isActive)
                    {
                        addListeners();
                    }
                    else
                    {
                        removeListeners();
                    }
                }
            }
        }

        protected virtual void addListeners()
        {
        }

        protected virtual void removeListeners()
        {
        }
    }
}
