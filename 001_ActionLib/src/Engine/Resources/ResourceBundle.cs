using System.Collections.Generic;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// A set of resources loaded and unloaded together by ResourceManager.
    /// </summary>
    public class ResourceBundle
    {
        private readonly List<IResource> _resources = new List<IResource>();

        public ResourceBundle(params IResource[] resources)
        {
            foreach (var resource in resources)
            {
                addResource(resource);
            }
        }

        /// <summary>
        /// A persistent bundle stays loaded when ResourceManager.useBundles switches bundle sets.
        /// </summary>
        internal bool isPersistent { get; private set; }

        public ResourceBundle asPersistent()
        {
            isPersistent = true;
            return this;
        }

        protected void addResource(IResource resource)
        {
            resource.bundle = this;
            _resources.Add(resource);
        }

        internal void load()
        {
            foreach (var resource in _resources)
            {
                resource.load();
            }
        }

        internal void unload()
        {
            foreach (var resource in _resources)
            {
                resource.unload();
            }
        }
    }
}
