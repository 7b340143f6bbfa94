/*
 * Advances a field's shared wave phase by a fixed step on each update; FieldBalloonMover reads
 * that phase to offset its button.
 */
using ActionLib.Display;
using ActionLib.Engine.Core;
using System;

namespace Melrelix.UserInterface.LevelsPack
{

    #region Class FieldPhaseController

    class FieldPhaseController : Component
    {
        private LevelButtonField _field;
        public const double ANGLE_SPEED = (double)(0.03);

        #region Constructor

        public FieldPhaseController(LevelButtonField field)
        {
            _field = field;
        }

        #endregion
        
        // override

        protected override void onInitialize()
        {
            isUpdatable = true;
        }
        
        protected override void onUpdate()
        {
            _field.phase += ANGLE_SPEED;
            // Subtracting 2π stops the phase from growing and does not change any cosine of it. At
            // 0.03 per update, one full cycle takes about 210 updates.
            if (_field.phase > 2 * Math.PI)
                _field.phase -= 2 * Math.PI;
        }

    }

    #endregion

}
