/*
 * Abstract base for transitions with a show phase and a hide phase. Subclasses implement show and
 * hide, and call the protected dispatch methods when a phase finishes, which raises the matching
 * completion event for listeners. Both dispatch methods are virtual, so a subclass can add work
 * around raising the event. The static app property gives access to Application.instance.
 */
using System;
using ActionLib.Common.Utils;
using ActionLib.Display;
using ActionLib.UserInterface;

namespace Melrelix.UserInterface.Transitions {
    //===========================================
    //
    //  CLASS: TransitionBase
    //
    //===========================================

    abstract class TransitionBase {
        //--------------------------------------
        // EVENTS
        //--------------------------------------

        public event Action showCompleteEvent;
        public event Action hideCompleteEvent;

        //--------------------------------------
        // ABSTRACT, VIRTUAL METHODS
        //--------------------------------------

        public abstract void show();

        public abstract void hide();

        /// <summary>
        /// Subclasses call this when hiding has finished.
        /// </summary>
        protected virtual void dispatchHideComplete() {
            hideCompleteEvent.dispatch();
        }

        /// <summary>
        /// Subclasses call this when showing has finished.
        /// </summary>
        protected virtual void dispatchShowComplete() {
            showCompleteEvent.dispatch();
        }

        //--------------------------------------
        // GETTERS
        //--------------------------------------

        public static Application app {
            get { return Application.instance; }
        }
    }
}
