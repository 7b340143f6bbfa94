namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// A content item named by its path relative to the content root. load and unload do nothing
    /// when the resource is already in that state.
    /// </summary>
    public abstract class ResourceBase : IResource
    {
        protected ResourceBase(string path)
        {
            this.path = path;
        }

        public ResourceBundle bundle { get; set; }
        public string path { get; set; }
        public bool isLoaded { get; set; }

        public void load()
        {
            if (!isLoaded)
            {
                loadContent();
                isLoaded = true;
            }
        }

        public void unload()
        {
            if (isLoaded)
            {
                isLoaded = false;
                unloadContent();
            }
        }

        protected abstract void loadContent();

        protected virtual void unloadContent()
        {
        }

        /// <summary>
        /// The file of this resource: the content root, the path and the given extension.
        /// </summary>
        protected string getFilePath(string extension)
        {
            return ResourceManager.getFullPath(path + extension);
        }

        public override string ToString()
        {
            return path;
        }
    }
}
