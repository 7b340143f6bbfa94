/*
 * Each update, converts the character's position to screen space by adding the location content's
 * parent position. It fires leaveScreenEvent while x lies more than OFFSET pixels beyond either
 * side of the app width. It keeps firing on every update while the character stays out, not just
 * once.
 */
using System;
using ActionLib.Common.Utils;
using Melrelix.Abstracts;
using AppContext = Melrelix.Abstracts.AppContext;
using Melrelix.Location.Abstracts;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.Char.Components
{
	public class LeaveScreenListener : CharController
	{
		private const int OFFSET = 10;

		public event Action leaveScreenEvent;
		public bool isInScreenBounds;

		public LeaveScreenListener()
		{
			isUpdatable = true;
			isInScreenBounds = true;
		}

		#region LocController
		protected override void onUpdate()
		{
			var pos = loc.content.parent.position + charEntity.position.vector;

			isInScreenBounds = pos.X > -OFFSET && pos.X < AppContext.appSize.X + OFFSET;

			if(!isInScreenBounds)
			{
				EventUtil.dispatch(leaveScreenEvent);
			}
		}
		#endregion
	}
}
