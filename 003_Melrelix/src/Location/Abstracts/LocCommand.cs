/*
 * Base for commands that run with location context access and supply execute.
 */
using ActionLib.Common.Commands;

namespace Melrelix.Location.Abstracts {
    abstract internal class LocCommand : LocContext, ICommand {
        public abstract  void execute();
    }
}
