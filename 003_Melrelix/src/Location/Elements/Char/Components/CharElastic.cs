/*
 * Squash-and-stretch effect for a character. A collision with a body named COMMON sets an
 * amplitude proportional to the character's speed. Each update then advances a phase, decays the
 * amplitude linearly, and scales the renderer around 1 by the cosine and sine of that phase until
 * the amplitude is spent.
 */
using System;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Physics.Collision;

namespace Melrelix.Location.Elements.Char.Components
{
	internal class CharElastic : CharController
	{
		private Single _phase;
		private Single _amplitude;
		
		private CharEntity entity {
			get { return (CharEntity) parent; }
		}

		protected override void onInitialize ()
		{
			isUpdatable = true;
			
			entity.body.onCollision += onCollision;
		}

		protected override void onDispose ()
		{
			entity.body.onCollision -= onCollision;
		}
		
		private void onCollision (PhysicsContact contact)
		{
			if (!checkForCorrectTag(contact))
			{
				return;
			}
			
			_amplitude = appData.config.amplitude * entity.body.linearVelocity.Length();
		}

		protected override void onUpdate ()
		{
			_phase += appData.config.frequency;
			_amplitude -= appData.config.decay;

			if (_amplitude > 0)
			{
				// Capped at 0.2; for example, amplitude 0.2 at phase 0 gives scaleX 1.2 and scaleY
				// 1.0.
				_amplitude = _amplitude > 0.2f ? 0.2f : _amplitude;
				
				entity.renderer.scaleX = 1.0f + _amplitude * (Single) Math.Cos (_phase);
				entity.renderer.scaleY = 1.0f + _amplitude * (Single) Math.Sin (_phase);
			}
			else
			{
				entity.renderer.scaleXY = 1.0f;
			}
		}

		private Boolean checkForCorrectTag (PhysicsContact contact)
		{
			// Picks whichever body of the contact is not the character's own.
			PhysicsBody contactedBody = (charEntity.body == contact.body1) ? contact.body2 : contact.body1;
			return contactedBody.name != null && contactedBody.name.Equals(PhysicsTag.COMMON);
		}
	}
}
