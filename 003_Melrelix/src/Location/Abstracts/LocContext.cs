/*
 * Base class that gives subclasses static access to the current GameLocation through loc.
 */
using Melrelix.Abstracts;

namespace Melrelix.Location.Abstracts {
    public abstract class LocContext : AppContext {
        protected static GameLocation loc { get { return GameLocation.instance; } }

        protected LocContext() { }
    }
}
