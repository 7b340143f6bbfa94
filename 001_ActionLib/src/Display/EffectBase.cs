using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework.Graphics;

namespace ActionLib.Display
{
    /// <summary>
    /// Base of the game's shaders: built from the resource's compiled effect, or, when that file
    /// is not there, as a copy of MonoGame's SpriteEffect (which draws the image unchanged).
    /// The draw batch sets the "MatrixTransform" parameter before the effect is applied.
    /// </summary>
    public class EffectBase : Effect
    {
        public EffectBase(GraphicsDevice device, EffectResource res)
            : base(res.bytecode != null ? new Effect(device, res.bytecode) : new SpriteEffect(device))
        {
            cacheEffectParameters();
        }

        protected EffectBase(SpriteEffect cloneSource) : base(cloneSource)
        {
            cacheEffectParameters();
        }

        /// <summary>
        /// Subclasses look up their parameters here; it runs once from each constructor.
        /// </summary>
        protected virtual void cacheEffectParameters()
        {
        }
    }
}
