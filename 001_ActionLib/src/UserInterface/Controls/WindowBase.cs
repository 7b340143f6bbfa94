/*
 * Holds the state of a screen or dialog as UI drives it. UI calls setActive and the dispatch
 * methods, and each raises the matching event with the window as its argument, so one handler can
 * serve several windows.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Engine.Resources;

namespace ActionLib.UserInterface.Controls
{
    /// <summary>
    /// A screen or dialog shown through UI. The UI raises its events as it is added, activated,
    /// deactivated and removed; keyboardEvent comes when a key goes down while it is active.
    /// </summary>
    public class WindowBase : ControlBase
    {
        public event Action<WindowBase> addedEvent;
        public event Action<WindowBase> removedEvent;
        public event Action<WindowBase> activatedEvent;
        public event Action<WindowBase> deactivatedEvent;
        public event Action<WindowBase> firstActivatedEvent;
        public event Action<WindowBase> keyboardEvent;

        /// <summary>
        /// Set on the first activation and never cleared, so firstActivatedEvent is raised once per
        /// window.
        /// </summary>
        private bool _wasActivated;

        public WindowBase()
        {
        }

        public WindowBase(MovieClipResource resource)
            : base(resource)
        {
        }

        public bool isActive { get; private set; }

        public void activate()
        {
            // This only asks UI; isActive changes only when setActive is called.
            UI.activateWindow(this);
        }

        public void deactivate()
        {
            UI.deactivateWindow(this);
        }

        internal void setActive(bool value)
        {
            // A call that matches the current state returns here, so repeated activations or
            // deactivations raise no events.
            if (isActive == value)
            {
                return;
            }
            // Set before dispatching so handlers read the new state.
            isActive = value;
            if (!value)
            {
                EventUtil.dispatch(deactivatedEvent, this);
                return;
            }
            EventUtil.dispatch(activatedEvent, this);
            // This comes after activatedEvent, so on the first activation both events fire, in
            // that order.
            if (!_wasActivated)
            {
                _wasActivated = true;
                EventUtil.dispatch(firstActivatedEvent, this);
            }
        }

        internal void dispatchAdded()
        {
            EventUtil.dispatch(addedEvent, this);
        }

        internal void dispatchRemoved()
        {
            EventUtil.dispatch(removedEvent, this);
        }

        internal void dispatchKeyboard()
        {
            EventUtil.dispatch(keyboardEvent, this);
        }
    }
}
