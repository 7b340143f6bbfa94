using ActionLib.Display.Utils;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Elements.DecorElemets.Cockroach
{
    /// <summary>
    /// Base of the cockroach states: moves the bug along the floor between MIN_X and MAX_X.
    /// </summary>
    public class CockroachState : ActorState
    {
        public const int MIN_X = 40;
        public const int MAX_X = LocConstants.LOC_WIDTH - 40;

        public CockroachEntity cockroach
        {
            get { return (CockroachEntity)parent; }
        }

        private bool _moving;

        protected override void onInitialize()
        {
            isUpdatable = true;
            _moving = false;
        }

        /// <summary>
        /// Steps toward x by at most speed and faces the way it goes; true once x is reached.
        /// </summary>
        protected bool moveTo(double x, double speed)
        {
            double dx = x - cockroach.position.x;
            if (System.Math.Abs(dx) <= speed)
            {
                cockroach.position.x = x;
                AnimationUtil.stop(cockroach.spriteRenderer);
                _moving = false;
                return true;
            }

            cockroach.position.x += dx > 0 ? speed : -speed;
            cockroach.spriteRenderer.sprite.flipHorizontal = dx < 0;
            if (!_moving)
            {
                AnimationUtil.play(cockroach.spriteRenderer);
                _moving = true;
            }
            return false;
        }
    }
}
