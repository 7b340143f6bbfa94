/*
 * Contract for a command that can be executed or canceled, exposes its ExecutionState, and raises
 * completion and state-change events.
 */
using System;

namespace ActionLib.Common.Commands
{
    public interface IAsyncCommand
    {
        event Action<IAsyncCommand> completeEvent;
        event Action<IAsyncCommand> stateChangeEvent;
        ExecutionState executionState { get; }
        void execute();
        void cancel();
    }

    public enum ExecutionState
    {
        IDLE,
        RUNNING,
        COMPLETED,
        CANCELED,
    }
}
