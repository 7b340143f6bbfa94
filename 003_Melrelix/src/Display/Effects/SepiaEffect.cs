/*
 * Adds nothing to EffectBase. It has a resource-based constructor and a protected cloning one.
 */
using Microsoft.Xna.Framework.Graphics;
using ActionLib.Display;
using ActionLib.Engine.Resources;

namespace Melrelix.Display.Effects
{
	public class SepiaEffect : EffectBase
	{
		public SepiaEffect(GraphicsDevice device, EffectResource effectResource) : base(device, effectResource)
		{
		}

		protected SepiaEffect(SpriteEffect cloneSource) : base(cloneSource)
		{
		}
	}
}
