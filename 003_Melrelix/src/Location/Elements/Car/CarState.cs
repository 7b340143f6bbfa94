/*
 * A base for car states that exposes the owning CarEntity by casting parent.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using ActionLib.Engine.Resources;
using Melrelix.Location.Abstracts;
using Melrelix.Physics;
using Melrelix.Utils;
using Microsoft.Xna.Framework.Input.Touch;

namespace Melrelix.Location.Elements.Car
{
	class CarState : ActorState
	{
		public CarEntity carEntity { get { return (CarEntity) parent; } }

		public CarState() : base()
		{
		}
	}
}
