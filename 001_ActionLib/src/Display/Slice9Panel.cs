using ActionLib.Engine.Resources;

namespace ActionLib.Display
{
    /// <summary>
    /// Nine-slice panel: corners keep their size, edges and middle stretch.
    /// </summary>
    public class Slice9Panel : SlicePanel
    {
        public Slice9Panel(SpriteResource resource)
            : base(resource, 3, 3)
        {
        }
    }
}
