/*
 * Emits a particle trail on the back layer at the character's position, pausing emission while the
 * character moves less than 5 units between updates.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Components;
using Melrelix.Bundles;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.Location.Elements.Char.Components
{
	public class CharTrailController : LocController
	{
		private CharEntity _char;
		private ParticleRenderer _particleRenderer;
		private Vector2 _prevPosition;
		
		protected override void onInitialize ()
		{
			isUpdatable = true;

			_char = (CharEntity) parent;

			_particleRenderer = new ParticleRenderer (LocParticles.char_trail1, loc.backLayer);
			_particleRenderer.position = _char.position;
			addComponent (_particleRenderer);

		}

		protected override void onDispose ()
		{
			base.onDispose();
			_particleRenderer.removeSelf ();
		}

		protected override void onUpdate ()
		{
			Vector2 dir = _char.position.vector - _prevPosition;
			_prevPosition = _char.position.vector;

			Single length = dir.Length();
			// Moving (3, 4) in one update gives length 5, which keeps emitting; _prevPosition
			// starts at zero, so the first update measures from the origin.
			_particleRenderer.emitter.particleEmittingPaused = length < 5;
		}
	}
}
