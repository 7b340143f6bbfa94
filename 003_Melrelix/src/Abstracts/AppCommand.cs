/*
 * Abstract command base that runs through execute() and uses AppContext's static application
 * accessors.
 */
using ActionLib.Common.Commands;

namespace Melrelix.Abstracts
{
    public abstract class AppCommand : AppContext, ICommand
    {
        public abstract void execute();
    }
}
