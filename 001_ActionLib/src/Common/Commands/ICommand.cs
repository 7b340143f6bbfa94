/*
 * Minimal command contract with a single parameterless execute method.
 */
namespace ActionLib.Common.Commands
{
    public interface ICommand
    {
        void execute();
    }
}
