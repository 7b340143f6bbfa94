/*
 * Scrolls a container on every update toward a target offset, moving 5% of the remaining gap each
 * time. While the character is touched and the global touch point lies within overMargin of the
 * left, right or bottom edge, the target shifts by overMargin to reveal that side. A touch
 * elsewhere holds the container still, and with no touch it eases back to 0. Vertical scrolling
 * applies only when enabled on the location.
 */
using ActionLib.Display;
using Melrelix.Location.Abstracts;

namespace Melrelix.Location.Controllers
{
    public class LocScrollController : LocController
    {
        private const float SCROLL_SPEED = 0.05f;

        private readonly DisplayContainer _container;

        public LocScrollController(DisplayContainer container)
        {
            _container = container;
        }

        protected override void onInitialize()
        {
            isUpdatable = true;
        }

        protected override void onUpdate()
        {
            // With x at 0, overMargin 100 and a touch near the left edge, the steps are 5, then
            // 4.75, and so on, approaching x = 100.
            _container.x += getXScrollSpeed();

            if (loc.verticalScrollEnabled)
            {
                _container.y += getYScrollSpeed();
            }
        }

        private float getYScrollSpeed()
        {
            int stageH = Stage.size.Y - loc.overMargin;

            if (loc.content.localToGlobal(loc.inputListener.touchPosition).Y > stageH && loc.charTouched)
            {
                return -(loc.overMargin + _container.y) * SCROLL_SPEED;
            }
                
            return loc.charTouched ? 0 : ((0 - _container.y) * SCROLL_SPEED);
        }

        private float getXScrollSpeed()
        {
            var stageW = Stage.size.X - loc.overMargin;

            if (loc.content.localToGlobal(loc.inputListener.touchPosition).X < loc.overMargin && loc.charTouched)
            {
                return  (loc.overMargin - _container.x) * SCROLL_SPEED;    
            }

            if (loc.content.localToGlobal(loc.inputListener.touchPosition).X > stageW && loc.charTouched)
            {
                return -(loc.overMargin + _container.x) * SCROLL_SPEED;
            }

            return loc.charTouched ? 0 :((0 - _container.x) * SCROLL_SPEED);
        }

    }
}
