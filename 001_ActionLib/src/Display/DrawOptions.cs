using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// Render state for an object and its whole subtree: an effect and a blend state, each
    /// inherited from the enclosing options when null. SHAPE marks objects that draw raw
    /// vertex-coloured primitives in device pixels instead of batched quads.
    /// </summary>
    public class DrawOptions
    {
        public static readonly DrawOptions SHAPE = new DrawOptions();

        public Effect effect { get; set; }

        public BlendState blendState { get; set; }
    }
}
