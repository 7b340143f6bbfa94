using ActionLib.Display;
using Melrelix.UserInterface.Controls.PageScroll;

namespace Melrelix.UserInterface.Controls
{
    /// <summary>
    /// Page dots for a clip whose frames are the pages: one dot per frame, the current one lit.
    /// </summary>
    internal class MovieClipPageIndicatorController : PageIndicatorController
    {
        private MovieClip _clip;

        public void addIndicators(MovieClip clip)
        {
            _clip = clip;
            createIndicators(clip.totalFrames);
        }

        protected override int activeIndex
        {
            get { return _clip.currentFrame; }
        }
    }
}
