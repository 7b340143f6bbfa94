/*
 * Moves the cockroach at speed 4 toward the floor edge that lies away from escapePoint, then hands
 * control back to crawlState.
 */
using ActionLib.Display;
using Microsoft.Xna.Framework;

namespace Melrelix.Location.Elements.DecorElemets.Cockroach
{
    /// <summary>
    /// Runs fast away from escapePoint for a second, then crawls again.
    /// </summary>
    public class CockroachEscapeState : CockroachState
    {
        private const double SPEED = 4;
        private const int ESCAPE_TIME = 1000;

        public Vector2 escapePoint;

        private int _time;
        private double _targetX;

        protected override void onInitialize()
        {
            base.onInitialize();
            _time = Stage.timeToFrames(ESCAPE_TIME);
            // A cockroach left of escapePoint runs to MIN_X, otherwise to MAX_X; escapePoint must
            // be set before this runs.
            _targetX = cockroach.position.x < escapePoint.X ? MIN_X : MAX_X;
        }

        protected override void onUpdate()
        {
            _time--;
            // With N frames from timeToFrames, the escape ends after at most N + 1 updates, or
            // earlier once the edge is reached.
            if (moveTo(_targetX, SPEED) || _time < 0)
            {
                cockroach.controller.setCockroachState(cockroach.crawlState);
            }
        }
    }
}
