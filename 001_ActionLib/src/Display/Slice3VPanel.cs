using ActionLib.Engine.Resources;

namespace ActionLib.Display
{
    /// <summary>
    /// Three-slice vertical panel: the top and bottom ends keep their height, the middle stretches.
    /// </summary>
    public class Slice3VPanel : SlicePanel
    {
        public Slice3VPanel(SpriteResource resource)
            : base(resource, 1, 3)
        {
        }
    }
}
