/*
 * Loadable resource with a bundle, a path, a loaded flag, and load/unload calls.
 */
namespace ActionLib.Engine.Resources
{
    public interface IResource
    {
        ResourceBundle bundle { get; set; }
        string path { get; set; }
        bool isLoaded { get; set; }
        void load();
        void unload();
    }
}
