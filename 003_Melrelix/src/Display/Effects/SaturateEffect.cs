/*
 * Exposes the shader's saturation parameter as a property. cacheEffectParameters looks it up by
 * its lowercase name after the base caching.
 */
using System;

using Microsoft.Xna.Framework.Graphics;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;
using Melrelix.Location;

namespace Melrelix.Display.Effects
{
	public class SaturateEffect : EffectBase
	{
		private EffectParameter _saturationParam;
		private float _saturation;

		public SaturateEffect(GraphicsDevice device, EffectResource effectResource) : base(device, effectResource)
		{
		}

		protected SaturateEffect(SpriteEffect cloneSource) : base(cloneSource)
		{
		}

		public float saturation
		{
			get
			{
				return _saturation;
			}
			set
			{
				// A change within LocConstants.ZERO_EPSILON is not sent. The field starts at 0, so
				// a first value near 0 leaves the shader's own value in place.
				if (Math.Abs(_saturation - value) > LocConstants.ZERO_EPSILON)
				{
					_saturation = value;
					_saturationParam.SetValue(_saturation);
				}
			}
		}

		override protected void cacheEffectParameters()
		{
			base.cacheEffectParameters();

			_saturationParam = Parameters["saturation"];
		}
	}
}
