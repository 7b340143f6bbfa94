/*
 * Exposes six shader parameters as properties. Each setter stores its value and sends it to the
 * cached EffectParameter. cacheEffectParameters looks the parameters up by name after the base
 * caching, then sends defaults through the setters. The parameter fields start null, so setters
 * must not run before that lookup.
 */
using System;

using Microsoft.Xna.Framework.Graphics;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using Microsoft.Xna.Framework;
using Melrelix.Location;

namespace Melrelix.Display.Effects
{
	public class OldMovieEffectEffect : EffectBase
	{
		private EffectParameter _globalAlphaParam;
		private EffectParameter _desaturationParam;
		private EffectParameter _toningParam;
		private float _globalAlpha;
		private float _desaturation;
		private float _toning;

		private EffectParameter _imageToneParam;
		private Vector3 _imageTone;

		private EffectParameter _darkToneParam;
		private Vector3 _darkTone;

		private EffectParameter _greyTransferParam;
		private Vector3 _greyTransfer;

		public OldMovieEffectEffect(GraphicsDevice device, EffectResource effectResource) : base(device, effectResource)
		{
		}

		protected OldMovieEffectEffect(SpriteEffect cloneSource) : base(cloneSource)
		{
		}

		public float globalAlpha
		{
			get
			{
				return _globalAlpha;
			}
			set
			{
				// Only globalAlpha skips values within LocConstants.ZERO_EPSILON of the stored
				// one. The field starts at 0 and gets no default, so a first value near 0 never
				// reaches the shader.
				if (Math.Abs(_globalAlpha - value) > LocConstants.ZERO_EPSILON)
				{
					_globalAlpha = value;
					_globalAlphaParam.SetValue(_globalAlpha);
				}
			}
		}

		public float desaturation
		{
			get
			{
				return _desaturation;
			}
			set
			{
				_desaturation = value;
				_desaturationParam.SetValue(_desaturation);
			}
		}

		public float toning
		{
			get
			{
				return _toning;
			}
			set
			{
				_toning = value;
				_toningParam.SetValue(_toning);
			}
		}

		public Vector3 imageTone
		{
			get
			{
				return _imageTone;
			}
			set
			{
				_imageTone = value;
				_imageToneParam.SetValue(_imageTone);
			}
		}

		public Vector3 darkTone
		{
			get
			{
				return _darkTone;
			}
			set
			{
				_darkTone = value;
				_darkToneParam.SetValue(_darkTone);
			}
		}

		public Vector3 greyTransfer
		{
			get
			{
				return _greyTransfer;
			}
			set
			{
				_greyTransfer = value;
				_greyTransferParam.SetValue(_greyTransfer);
			}
		}

		override protected void cacheEffectParameters()
		{
			base.cacheEffectParameters();

			// These keys must match the parameter names in the effect resource.
			_globalAlphaParam = Parameters["GlobalAlpha"];
			_desaturationParam = Parameters["Desaturation"];
			_toningParam = Parameters["Toning"];

			_imageToneParam = Parameters["ImageTone"];
			_darkToneParam = Parameters["DarkTone"];
			_greyTransferParam = Parameters["GreyTransfer"];

			// Defaults go through the property setters, so they are both stored and sent to the
			// shader.
			imageTone = new Vector3(0.815f, 0.666f, 0.0f);
			darkTone = new Vector3(0.313f, 0.258f, 0.0f);
			// These are the common luminance weights for red, green and blue, and they sum to 1.
			greyTransfer = new Vector3(0.3f, 0.59f, 0.11f);
			desaturation = 0.7f;
			toning = 0.5f;
		}
	}
}
