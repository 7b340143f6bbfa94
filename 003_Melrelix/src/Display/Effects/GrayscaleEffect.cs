/*
 * Adds nothing to EffectBase. One constructor builds the effect from a device and resource, and
 * the other clones an existing SpriteEffect.
 */
using Microsoft.Xna.Framework.Graphics;
using ActionLib.Display;
using ActionLib.Engine.Resources;

namespace Melrelix.Display.Effects
{
	public class GrayscaleEffect : EffectBase
	{
		public GrayscaleEffect(GraphicsDevice device, EffectResource effectResource) : base(device, effectResource)
		{
		}

		protected GrayscaleEffect(SpriteEffect cloneSource) : base(cloneSource)
		{
		}
	}
}
