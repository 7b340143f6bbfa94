/*
 * Tracks whether the character is standing on ground, with a short grace period. Each update it
 * looks for a touching contact with a body that has a COMMON-tagged fixture while vertical speed
 * is under 10. Such a contact sets the flag at once and resets the counter. The flag clears only
 * after more than 10 updates in a row without one.
 */
using Melrelix.Abstracts;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Physics;
using Melrelix.Physics.Collision;
using System;

namespace Melrelix.Location.Elements.Char.Components
{
	public class FloorListener : CharController
	{
		private PhysicsBody _body;
		private int _timer;

		private bool isContact
		{
			get
			{
				var list = _body.getContactList();
				foreach (var contact in list)
				{
					if(contact.isTouching && checkForCorrectTag(contact) && checkForCorrectSpeed())
					{
						return true;
					}
				}

				return false;
			} 
		}

		public bool isOnFloor { get { return _isOnFloor; } }
		private bool _isOnFloor = true;

		public FloorListener(){}

		#region LocController
		protected override void onInitialize()
		{
			_body = charEntity.body;
			isUpdatable = true;
		}

		protected override void onUpdate()
		{
			if(!isContact)
			{
				_timer++;
				// The count must pass 10, so the eleventh straight update without floor contact is
				// the first that reports off-floor.
				if(_timer > 10)
				{
					_isOnFloor = false;
				}
			} else {
				_isOnFloor = true;
				_timer = 0;
			}
		}
		#endregion

		private bool checkForCorrectTag (PhysicsContact contact)
		{
			// The other body is whichever side of the contact isn't this character's own body.
			var otherBody = _body != contact.body1 ? contact.body1 : contact.body2;

			foreach (var fixture in otherBody.boxBody.FixtureList)
			{
				if((fixture.UserData as FixtureData).tag == PhysicsTag.COMMON)
				{
					return true;
				}
			}

			return false;
		}

		private bool checkForCorrectSpeed ()
		{
			return Math.Abs(_body.linearVelocity.Y) < 10f;
		}
	}
}
