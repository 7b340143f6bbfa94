using System.IO;

namespace ActionLib.Engine.Resources
{
    /// <summary>
    /// The compiled effect bytes at the path (the path names the file with its extension); null
    /// when the file is not shipped.
    /// </summary>
    public class EffectResource : ResourceBase
    {
        internal byte[] bytecode;

        public EffectResource(string path) : base(path)
        {
        }

        protected override void loadContent()
        {
            var file = getFilePath(string.Empty);
            bytecode = File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        protected override void unloadContent()
        {
            bytecode = null;
        }
    }
}
