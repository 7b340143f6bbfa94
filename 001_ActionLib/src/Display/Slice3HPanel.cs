using ActionLib.Engine.Resources;

namespace ActionLib.Display
{
    /// <summary>
    /// Three-slice horizontal panel: the left and right ends keep their width, the middle stretches.
    /// </summary>
    public class Slice3HPanel : SlicePanel
    {
        public Slice3HPanel(SpriteResource resource)
            : base(resource, 3, 1)
        {
        }
    }
}
