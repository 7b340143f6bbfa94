/*
 * Each update, sets the owner part's render rotation to π/2 minus the angle from the centre of
 * part 1 to the centre of part 3. All three parts then draw along that line. The list must hold at
 * least three parts when updates run.
 */
using System.Collections.Generic;
using ActionLib.Engine.Core;
using Melrelix.Utils;

namespace Melrelix.Location.Elements.Car
{
	class CommonRotationArrowController : Component
	{
		private readonly List<ArrowPartEntity> _arrowParts;
		private readonly ArrowPartEntity _ownerPart;

		public CommonRotationArrowController(List<ArrowPartEntity> arrowParts, ArrowPartEntity ownerPart) : base()
		{
			this._arrowParts = arrowParts;
			this._ownerPart = ownerPart;
		}

		protected override void onInitialize()
		{
			isUpdatable = true;
			// A fresh Rotation is created here so onUpdate only has to set its angle.
			_ownerPart.renderer.renderRotation = new ActionLib.Engine.Data.Rotation();
		}

		private double middleRotation
		{
			get { return (System.Math.PI/2) - Geom.getAngle(_arrowParts[0].body.worldCenter, _arrowParts[2].body.worldCenter);}
		}

		protected override void onUpdate()
		{
			_ownerPart.renderer.renderRotation.angle = middleRotation;
		}
	}
}
