/*
 * Final character state on reaching the goal. It plays the grab-lamp animation once and holds it,
 * removes both shadows and moves the lamp rope to the fore layer; flash contacts are still passed
 * to CharActions.
 */
using ActionLib.Display.Utils;
using Melrelix.Utils;
using Melrelix.Location.Abstracts;
using Melrelix.Location.Data;
using Melrelix.Location.Elements.Char.Actions;
using Melrelix.Location.Elements.Char.States;
using Melrelix.Location.Data;

namespace Melrelix.Location.Elements.Char.States
{
	public class CharGoalState : CharState
	{
		public CharGoalState(){}

		protected override void onInitialize()
		{
			base.onInitialize();

			rendererController.playToEndAndStop(CharAnims.char_an_grabslamp);
			rendererController.mainAnim = CharAnims.char_an_grabslamp;

			charEntity.wallShadow.removeSelf();
			charEntity.floorShadow.removeSelf();

			LocController.loc.lamp.ropeRenderer.layer = LocController.loc.foreLayer;
		}

		internal override void onContactFlash(Physics.Collision.PhysicsContact contact)
		{
			CharActions.contactFlash(charEntity, contact);
		}
	}
}
