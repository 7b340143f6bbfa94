/*
 * Each update, places the middle part's render position at the midpoint of parts 1 and 3. For
 * example, parts at (0,0) and (100,20) give (50,10).
 */
using System.Collections.Generic;
using ActionLib.Engine.Core;
using ActionLib.Engine.Data;

namespace Melrelix.Location.Elements.Car
{
	class MiddleArrowPositionController : Component
	{
		private readonly List<ArrowPartEntity> _arrowParts;
		private Position _positionA;
		private Position _positionB;
		private Position _positionC;

		public MiddleArrowPositionController(List<ArrowPartEntity> arrowParts) : base()
		{
			this._arrowParts = arrowParts;
		}

		protected override void onInitialize()
		{
			// The Position objects are captured once here, and onUpdate writes into the middle
			// part's render position through _positionB.
			_arrowParts[1].renderer.renderPosition = new Position(0, 0);

			_positionA = _arrowParts[0].position;
			_positionB = _arrowParts[1].renderer.renderPosition;
			_positionC = _arrowParts[2].position;

			isUpdatable = true;
		}

		protected override void onUpdate()
		{
			_positionB.x = (_positionA.x + _positionC.x) / 2;
			_positionB.y = (_positionA.y + _positionC.y) / 2;
		}
	}
}
