using System.Collections.Generic;
using ActionLib.Display;
using ActionLib.Engine.Resources;
using Melrelix.Bundles;

namespace Melrelix.UserInterface.Controls.PageScroll
{
    /// <summary>
    /// A row of dots, one per page; the dot of the active page is lit.
    /// </summary>
    internal class PageIndicatorController
    {
        private const float DIMMED_ALPHA = 0.35f;

        private readonly DisplayContainer _container = new DisplayContainer();
        private readonly List<Sprite> _indicators = new List<Sprite>();
        private List<PageRendererBase> _pages;

        public DisplayContainer container
        {
            get { return _container; }
        }

        public SpriteResource res
        {
            get { return CommonBundle.icon_page; }
        }

        public void addIndicators(List<PageRendererBase> pages)
        {
            _pages = pages;
            createIndicators(pages.Count);
        }

        public void refreshIndicators()
        {
            int active = activeIndex;
            for (int i = 0; i < _indicators.Count; i++)
            {
                _indicators[i].alpha = i == active ? 1 : DIMMED_ALPHA;
            }
        }

        protected virtual int activeIndex
        {
            get { return _pages.FindIndex(page => page.selected); }
        }

        /// <summary>
        /// The dots stand half a dot apart and show the active page at once.
        /// </summary>
        protected void createIndicators(int count)
        {
            for (int i = 0; i < count; i++)
            {
                _indicators.Add(new Sprite(res) { x = i * res.width * 1.5f, parent = _container });
            }
            refreshIndicators();
        }
    }
}
