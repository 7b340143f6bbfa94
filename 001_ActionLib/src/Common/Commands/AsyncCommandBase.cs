/*
 * Keeps a command's state and reports every change through stateChangeEvent: execute sets RUNNING
 * before onExecute, and complete sets COMPLETED, then raises completeEvent.
 */
using System;
using ActionLib.Common.Utils;

namespace ActionLib.Common.Commands
{
    /// <summary>
    /// execute runs onExecute; the subclass calls complete when the work has ended.
    /// </summary>
    public abstract class AsyncCommandBase : IAsyncCommand
    {
        private ExecutionState _executionState = ExecutionState.IDLE;

        public event Action<IAsyncCommand> completeEvent;
        public event Action<IAsyncCommand> stateChangeEvent;

        public ExecutionState executionState
        {
            get { return _executionState; }
        }

        public void execute()
        {
            setState(ExecutionState.RUNNING);
            onExecute();
        }

        /// <summary>
        /// Only a running command can be cancelled.
        /// </summary>
        public void cancel()
        {
            // cancel only changes the state and raises stateChangeEvent; the subclass's work
            // learns of it only by reading executionState.
            if (_executionState == ExecutionState.RUNNING)
            {
                setState(ExecutionState.CANCELED);
            }
        }

        protected abstract void onExecute();

        protected void complete()
        {
            setState(ExecutionState.COMPLETED);
            completeEvent.dispatch(this);
        }

        private void setState(ExecutionState state)
        {
            _executionState = state;
            // dispatch does nothing when no handler is attached, so the events need no listeners.
            stateChangeEvent.dispatch(this);
        }
    }
}
