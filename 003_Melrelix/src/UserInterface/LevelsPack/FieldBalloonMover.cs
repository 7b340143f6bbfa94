/*
 * Bobs one level button up and down as part of a wave across the button field. The wave is driven
 * by the shared phase that FieldPhaseController advances. Each update builds an angle from that
 * phase plus the button's column and row, so neighbouring buttons sit at different points in the
 * wave. onInitialize records the starting position as the rest point the offset is measured from.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using Microsoft.Xna.Framework;
using System;

namespace Melrelix.UserInterface.LevelsPack
{

    #region Class FieldBalloonMover

    class FieldBalloonMover : Component
    {

        private Vector2     _balloonPosition;
        private Vector2     _fieldPosition;
        private LevelButtonField       _field;
        private readonly LevelButton     _button;

        private const float     AMPLITUDE   = (float)10;
        private const float     SMOOTHING   = (float)0.3;

        #region Constructor

        public FieldBalloonMover(LevelButtonField field, LevelButton button)
        {
            _field  = field;
            _button = button;
        }

        #endregion
        
        // override

        protected override void onInitialize()
        {
            isUpdatable = true;
            _balloonPosition    = _button.position;
            _fieldPosition      = _balloonPosition;
        }
        
        protected override void onUpdate()
        {
            // Columns span a full turn and rows half a turn; for example, with 4 columns, column 2
            // adds π.
            double angle = _field.phase + (double)_button.index.j/_field.colsCount*2*Math.PI
                + (double)_button.index.i/_field.rowsCount*1*Math.PI;

            double sinus = AMPLITUDE * Math.Cos(angle);

            // _balloonPosition stays at the rest point, so the button sits at rest + 0.3 ×
            // 10·cos(angle), a swing of ±3 px, and targetX is 0.
            double offset = _fieldPosition.Y + sinus - _balloonPosition.Y;
            float targetX = _fieldPosition.X - _balloonPosition.X;

            Vector2 vecOffset = new Vector2((float)targetX * SMOOTHING, (float)offset * SMOOTHING);

            _button.position = _balloonPosition + vecOffset;
        }

    }

    #endregion

}
