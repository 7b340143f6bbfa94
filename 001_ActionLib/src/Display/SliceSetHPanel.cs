using ActionLib.Engine.Resources;

namespace ActionLib.Display
{
    /// <summary>
    /// Horizontal panel from a set of three parts (left, middle, right), laid out like
    /// Slice3HPanel.
    /// </summary>
    public class SliceSetHPanel : Slice3HPanel
    {
        public SliceSetHPanel(SpriteResource resource)
            : base(resource)
        {
        }
    }
}
