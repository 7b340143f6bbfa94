using System.Collections.Generic;

namespace ActionLib.Engine.Core
{
    /// <summary>
    /// A node of an engine tree. Added to a live parent (an initialized component or an Engine) it
    /// is initialized at once; children added earlier are initialized right after their parent.
    /// While initialized it gets one onUpdate per engine step if isUpdatable. Removal disposes its
    /// children, then itself, and detaches it; it can be added again afterwards.
    /// </summary>
    public class Component : ElementBase
    {
        private Component _parent;
        private Engine _engine;
        private List<Component> _components;
        private int _iterating;
        private bool _hasHoles;
        private bool _isInitialized;
        private bool _isDisposed;

        public bool isUpdatable { get; set; }

        public Component parent
        {
            get { return _parent; }
        }

        public Engine engine
        {
            get { return _engine; }
        }

        public bool isInitialized
        {
            get { return _isInitialized; }
        }

        public bool isDisposed
        {
            get { return _isDisposed; }
        }

        public void addComponent(Component component)
        {
            if (_components == null)
            {
                _components = new List<Component>();
            }
            _components.Add(component);
            component._parent = this;
            if (_isInitialized)
            {
                component.initialize();
            }
        }

        /// <summary>
        /// Does nothing when the component is not a child of this one.
        /// </summary>
        public void removeComponent(Component component)
        {
            int index = _components == null ? -1 : _components.IndexOf(component);
            if (index < 0)
            {
                return;
            }
            if (_iterating > 0)
            {
                _components[index] = null;
                _hasHoles = true;
            }
            else
            {
                _components.RemoveAt(index);
            }
            component.dispose();
        }

        public override void removeSelf()
        {
            if (_parent != null)
            {
                _parent.removeComponent(this);
            }
        }

        protected virtual void onInitialize()
        {
        }

        protected virtual void onUpdate()
        {
        }

        protected virtual void onDispose()
        {
        }

        /// <summary>
        /// Marks an Engine, the root of its tree, as live.
        /// </summary>
        internal void initializeRoot(Engine engine)
        {
            _engine = engine;
            _isInitialized = true;
        }

        /// <summary>
        /// One step of the children: each one that is initialized and updatable gets onUpdate,
        /// then its own children step. Children added meanwhile wait for the next step.
        /// </summary>
        internal void updateComponents()
        {
            if (_components == null)
            {
                return;
            }
            _iterating++;
            int count = _components.Count;
            for (int i = 0; i < count; i++)
            {
                Component component = _components[i];
                if (component != null && component._isInitialized && component.isUpdatable)
                {
                    component.onUpdate();
                }
                if (component != null && component._isInitialized)
                {
                    component.updateComponents();
                }
            }
            endIteration();
        }

        private void initialize()
        {
            _engine = _parent._engine;
            _isInitialized = true;
            _isDisposed = false;
            onInitialize();
            if (_components == null)
            {
                return;
            }
            _iterating++;
            for (int i = 0; i < _components.Count && _isInitialized; i++)
            {
                Component component = _components[i];
                if (component != null && !component._isInitialized)
                {
                    component.initialize();
                }
            }
            endIteration();
        }

        /// <summary>
        /// Called once the component is out of its parent's list; the parent is cleared last, so
        /// onDispose can still reach it.
        /// </summary>
        private void dispose()
        {
            disposeComponents();
            if (_isInitialized)
            {
                onDispose();
                _isInitialized = false;
                _isDisposed = true;
            }
            _engine = null;
            _parent = null;
        }

        /// <summary>
        /// Takes every child out and disposes it.
        /// </summary>
        internal void disposeComponents()
        {
            if (_components == null)
            {
                return;
            }
            _iterating++;
            for (int i = 0; i < _components.Count; i++)
            {
                Component component = _components[i];
                if (component != null)
                {
                    _components[i] = null;
                    component.dispose();
                }
            }
            _hasHoles = true;
            endIteration();
        }

        private void endIteration()
        {
            _iterating--;
            if (_iterating == 0 && _hasHoles)
            {
                _components.RemoveAll(component => component == null);
                _hasHoles = false;
            }
        }
    }
}
